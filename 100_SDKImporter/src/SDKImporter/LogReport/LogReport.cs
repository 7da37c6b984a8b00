/*
 * Collects import messages into a tree: a LogReport holds top-level sections, and each section
 * holds its own error, warning and event lists and nested sections. Code adds messages through
 * LogSectionHelper, whose methods all accept a null section and then record nothing, so callers
 * can log without checking whether logging is active. LogReportOption carries the three log-all
 * flags that the report is built with.
 */
using System.Collections.Generic;
using PCB;

namespace SDKImporter.LogReport
{
    /// <summary>
    /// One titled part of an import log: its errors, warnings, events and sub-sections.
    /// </summary>
    public interface ILogSection
    {
        string Name { get; }
        List<string> Errors { get; }
        List<string> Warnings { get; }
        List<string> Events { get; }
        List<ILogSection> Sections { get; }
    }

    public class LogSection : ILogSection
    {
        public LogSection(string name)
        {
            Name = name;
        }

        public string Name { get; }
        public List<string> Errors { get; } = new List<string>();
        public List<string> Warnings { get; } = new List<string>();
        public List<string> Events { get; } = new List<string>();
        public List<ILogSection> Sections { get; } = new List<ILogSection>();
    }

    /// <summary>
    /// A document's import log: its sections in order.
    /// </summary>
    public class LogReport
    {
        public LogReport(ILogReportOption option)
        {
            Option = option;
        }

        public ILogReportOption Option { get; }
        public List<ILogSection> Sections { get; } = new List<ILogSection>();

        public void AddSection(ILogSection section)
        {
            // A null section is skipped, so the list never holds null entries.
            if (section != null) Sections.Add(section);
        }
    }

    public class LogReportOption : ILogReportOption
    {
        /// <summary>
        /// All three flags are false until set.
        /// </summary>
        private bool logAllErrors;
        private bool logAllWarnings;
        private bool logAllEvents;

        public bool Get_LogAllErrors() { return logAllErrors; }
        public void Set_LogAllErrors(bool value) { logAllErrors = value; }
        public bool Get_LogAllWarnings() { return logAllWarnings; }
        public void Set_LogAllWarnings(bool value) { logAllWarnings = value; }
        public bool Get_LogAllEvents() { return logAllEvents; }
        public void Set_LogAllEvents(bool value) { logAllEvents = value; }
    }

    public static class LogSectionHelper
    {
        public static void AddError(ILogSection section, string format, params object[] args)
        {
            section?.Errors.Add(Format(format, args));
        }

        public static void AddWarning(ILogSection section, string format, params object[] args)
        {
            section?.Warnings.Add(Format(format, args));
        }

        public static void AddEvent(ILogSection section, string format, params object[] args)
        {
            section?.Events.Add(Format(format, args));
        }

        /// <summary>
        /// The new section is returned even when the parent is null, so callers can keep logging
        /// into it although it is attached to nothing.
        /// </summary>
        public static ILogSection AddSubSection(ILogSection section, string format, params object[] args)
        {
            var sub = new LogSection(Format(format, args));
            section?.Sections.Add(sub);
            return sub;
        }

        private static string Format(string format, object[] args)
        {
            // Without arguments the text is used as it is, so a message containing braces such as
            // "{x}" doesn't go through string.Format; with arguments, ("Pad {0} on {1}", "P1",
            // "Top") gives "Pad P1 on Top".
            return args == null || args.Length == 0 ? format : string.Format(format, args);
        }
    }
}
