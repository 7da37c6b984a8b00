using System;
using System.IO;

namespace Melnotro.Performance
{
    /// <summary>
    /// Writes log lines to PerformanceMonitor.log in the given folder and to the console. Levels:
    /// 0 debug, 1 info, 2 warning, 3 error; a line is written when its level is at least the set
    /// level. Nothing is written until Initialize enables it.
    /// </summary>
    public static class Logger
    {
        private const string LogFileName = "PerformanceMonitor.log";
        private static readonly object SyncRoot = new object();
        private static bool enabled;
        private static int minLevel;
        private static string logFilePath;

        /// <param name="maxLogFileSizeKb">The log file is started anew when it is larger; 0 keeps it whole.</param>
        public static void Initialize(bool isEnabled, int logLevel, string logFolder, int maxLogFileSizeKb)
        {
            enabled = isEnabled;
            minLevel = logLevel;
            if (!enabled)
            {
                return;
            }
            Directory.CreateDirectory(logFolder);
            logFilePath = Path.Combine(logFolder, LogFileName);
            if (maxLogFileSizeKb > 0 && File.Exists(logFilePath) && new FileInfo(logFilePath).Length > maxLogFileSizeKb * 1024L)
            {
                File.Delete(logFilePath);
            }
        }

        public static void Debug(string message) => Write(0, "DEBUG", message);

        public static void Info(string message) => Write(1, "INFO", message);

        public static void Warning(string message) => Write(2, "WARNING", message);

        public static void Error(string message) => Write(3, "ERROR", message);

        public static void Error(Exception exception) => Write(3, "ERROR", exception.ToString());

        private static void Write(int level, string levelName, string message)
        {
            if (!enabled || level < minLevel)
            {
                return;
            }
            var line = $"{DateTime.Now:yyyy-MM-dd HH:mm:ss.fff} [{levelName}] {message}";
            lock (SyncRoot)
            {
                Console.WriteLine(line);
                File.AppendAllText(logFilePath, line + Environment.NewLine);
            }
        }
    }
}
