using System.Diagnostics;

namespace ExportProject.Utils;

/// <summary>
/// The export's progress messages, written to the trace listeners.
/// </summary>
public static class Logger
{
    public static void Debug(string message)
    {
        Trace.WriteLine(message, "Debug");
    }

    public static void Info(string message)
    {
        Trace.WriteLine(message, "Info");
    }
}
