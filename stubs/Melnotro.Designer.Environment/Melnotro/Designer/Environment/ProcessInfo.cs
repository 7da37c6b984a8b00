// Stand-in for the host's Melnotro.Designer.Environment.ProcessInfo: facts about the running process, as text.
using System;
using System.Diagnostics;

namespace Melnotro.Designer.Environment
{
    public static class ProcessInfo
    {
        public static string GetUptime() => (DateTime.Now - Process.GetCurrentProcess().StartTime).ToString(@"d\.hh\:mm\:ss");

        public static int GetId() => Process.GetCurrentProcess().Id;

        public static string GetMemory() => Process.GetCurrentProcess().PrivateMemorySize64 / (1024 * 1024) + " MB";
    }
}
