using System;
using System.Diagnostics;

namespace SelsaRix.InternalLogger
{
    /// <summary>
    /// The SelsaRix parts' log: each line goes to the trace listeners with its level, and to a file
    /// once Init names its folder.
    /// </summary>
    public static class Log
    {
        private static int _warnMessageCount;
        private static int _errorMessageCount;
        private static int _fatalMessageCount;

        /// <summary>
        /// How many warnings, errors and fatal errors were written since the process started.
        /// </summary>
        public static int WarnMessageCount => _warnMessageCount;

        public static int ErrorMessageCount => _errorMessageCount;

        public static int FatalMessageCount => _fatalMessageCount;

        private static string _logFile;
        private static readonly object FileLock = new object();

        /// <summary>
        /// From now on lines also go to "SelsaRix.log" in the given folder, which is created if
        /// missing.
        /// </summary>
        public static void Init(string logFolder)
        {
            System.IO.Directory.CreateDirectory(logFolder);
            _logFile = System.IO.Path.Combine(logFolder, "SelsaRix.log");
        }

        /// <summary>
        /// As Init(logFolder); every level is written whatever the configured one.
        /// </summary>
        public static void Init(string logFolder, int logLevel) => Init(logFolder);

        /// <summary>
        /// The links with one more to the log file once Init has named it; null links start a new list.
        /// </summary>
        public static System.Collections.Generic.List<Tuple<string, string>> GetLogFilePath(System.Collections.Generic.List<Tuple<string, string>> links)
        {
            links = links ?? new System.Collections.Generic.List<Tuple<string, string>>();
            if (_logFile != null)
                links.Add(new Tuple<string, string>("Log file", _logFile));
            return links;
        }

        public static void Trace(string message, params object[] args) => Write("TRACE", null, message, args);

        public static void Debug(string message, params object[] args) => Write("DEBUG", null, message, args);

        public static void Debug(Exception exception, string message, params object[] args) => Write("DEBUG", exception, message, args);

        public static void Info(string message, params object[] args) => Write("INFO", null, message, args);

        public static void Warn(string message, params object[] args) => Write("WARN", null, message, args);

        public static void Warn(Exception exception, string message, params object[] args) => Write("WARN", exception, message, args);

        public static void Error(string message, params object[] args) => Write("ERROR", null, message, args);

        public static void Error(Exception exception, string message, params object[] args) => Write("ERROR", exception, message, args);

        public static void Fatal(Exception exception, string message, params object[] args) => Write("FATAL", exception, message, args);

        // A message without arguments is written as is, so braces in it need no escaping.
        private static void Write(string level, Exception exception, string message, object[] args)
        {
            if (level == "WARN")
                System.Threading.Interlocked.Increment(ref _warnMessageCount);
            else if (level == "ERROR")
                System.Threading.Interlocked.Increment(ref _errorMessageCount);
            else if (level == "FATAL")
                System.Threading.Interlocked.Increment(ref _fatalMessageCount);
            var text = args == null || args.Length == 0 ? message : string.Format(message, args);
            if (exception != null)
                text += Environment.NewLine + exception;
            var line = $"{DateTime.Now:O} {level} {text}";
            System.Diagnostics.Trace.WriteLine(line);
            if (_logFile != null)
            {
                lock (FileLock)
                {
                    System.IO.File.AppendAllText(_logFile, line + Environment.NewLine);
                }
            }
        }
    }
}
