// Stand-in for the host SDK's DXP.Utils: message boxes are written to the error stream.
using System;

namespace DXP
{
    public static class Utils
    {
        public static void ShowError(string message, string caption)
        {
            Console.Error.WriteLine($"Error: {caption} {message}".Replace("  ", " "));
        }
    }
}
