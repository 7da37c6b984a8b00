/*
 * Turns the monitor's command-line arguments into typed settings in the constructor and exposes
 * them as read-only properties. Options are dash-prefixed keys, matched regardless of case or the
 * number of dashes, and value options take the argument that follows. An option that is absent or
 * does not parse leaves its property at the default: null ids, a MelnotroProfilerData folder under
 * the temp path, log level 1, and flags off.
 */
using System;
using System.Diagnostics;
using System.IO;

namespace Melnotro.Performance.Monitor
{
    internal class CommandOptions
    {
        public CommandOptions(string[] args)
        {
            ParseCommandLineArgs(args);
        }

        public int? ProcessId { get; private set; }
        public int? ThreadId { get; private set; }
        public string ProfilerDataFolder { get; private set; } = Path.Combine(Path.GetTempPath(), "MelnotroProfilerData");
        public string SessionId { get; private set; }
        public bool LogEnabled { get; private set; }
        public int LogLevel { get; private set; } = 1;
        public bool TestMode { get; private set; }

        private void ParseCommandLineArgs(string[] args)
        {
            // Checked first so that an attached debugger can step through the rest of parsing; it
            // is skipped when a debugger is already attached.
            if (KeyExists("rundebugger", args) && !Debugger.IsAttached)
            {
                Debugger.Launch();
            }

            if (ParseIntOption("processid", args, out int processId))
            {
                ProcessId = processId;
            }

            if (ParseIntOption("threadid", args, out int threadId))
            {
                ThreadId = threadId;
            }

            if (ParseStrOption("profilerdatafolder", args, out string profilerDataFolder))
            {
                ProfilerDataFolder = profilerDataFolder;
            }

            if (ParseStrOption("sessionid", args, out string sessionId))
            {
                SessionId = sessionId;
            }

            if (KeyExists("log", args))
            {
                LogEnabled = true;
            }

            // A non-numeric value such as "-loglevel high" fails TryParse, so LogLevel stays at 1.
            if (ParseIntOption("loglevel", args, out int logLevel))
            {
                LogLevel = logLevel;
            }

            if (KeyExists("testmode", args))
            {
                TestMode = true;
            }
        }

        /// <summary>
        /// Returns the index of the first argument that equals the key once all leading dashes are
        /// stripped and its case is lowered, or -1 if none does. For example, "--ProcessId" matches
        /// "processid". Arguments without a leading dash, such as option values, never match.
        /// </summary>
        private int GetKeyIndex(string key, string[] args)
        {
            key = key.ToLowerInvariant();
            for (var i = 0; i < args.Length; i++)
            {
                string arg = args[i];
                if (string.IsNullOrEmpty(arg) || !arg.StartsWith("-"))
                {
                    continue;
                }

                arg = arg.TrimStart('-').ToLowerInvariant();
                if (arg == key)
                {
                    return i;
                }
            }
            return -1;
        }

        private bool KeyExists(string key, string[] args)
        {
            return GetKeyIndex(key, args) >= 0;
        }

        private bool ParseStrOption(string key, string[] args, out string value)
        {
            value = null;
            int index = GetKeyIndex(key, args);
            // A key in the last position has no following argument, so value stays null. The next
            // argument is taken as it is, even when it begins with a dash.
            if (index >= 0 && index < args.Length - 1)
            {
                value = args[index + 1];
            }
            return !string.IsNullOrEmpty(value);
        }

        private bool ParseIntOption(string key, string[] args, out int value)
        {
            var result = ParseStrOption(key, args, out string strValue);
            // When the key is absent, the assignment sets value to 0 and the comparison 0 == 1
            // yields false. When it is present, " 42 " is trimmed and parses to 42.
            return result ? int.TryParse(strValue?.Trim(), out value) : (value = 0) == 1;
        }
    }
}
