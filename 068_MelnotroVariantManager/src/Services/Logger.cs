/*
 * Static wrapper around one host logger named "VariantManager", with plain, formatted and
 * exception overloads for each level. Until Initialize has run, every call is a silent no-op
 * because the logger field is null. Formatted overloads call string.Format before forwarding.
 * Exception overloads turn the exception into its full ToString text and hand it to the plain
 * method of the same level.
 */
using RT_LoggerInterfaces;
using DXP;

namespace Melnotro.VariantManager.Services
{
    public static class Logger
    {
        private static ILogger logger;
        public static void Initialize()
        {
            // Needs GlobalVars.Client set; calling it again replaces the logger.
            logger = GlobalVars.Client.GetClientAPI().GetLogManager().CreateLogger(@"VariantManager");
        }

        private static string ExceptionToString(System.Exception exception)
        {
            return exception.ToString();
        }

        private static void LogIf(System.Action<string> log, bool condition, string message)
        {
            if (!condition)
            {
                return;
            }

            log(message);
        }

        private static void Log(System.Action<string> log, System.Exception exception, string message = null)
        {
            var content = ExceptionToString(exception);
            // With a message the text becomes "message: exception", as in "Save failed:
            // System.IO.IOException: ..."; without one, only the exception text is logged.
            log(message != null ? $@"{message}: {content}" : content);
        }

        public static void Fatal(string message)
        {
            logger?.Fatal(message);
        }

        public static void Info(string message)
        {
            logger?.Info(message);
        }

        public static void Debug(string message)
        {
            logger?.Debug(message);
        }

        public static void Trace(string message)
        {
            logger?.Trace(message);
        }

        public static void Error(string message)
        {
            logger?.Error(message);
        }

        public static void Warn(string message)
        {
            logger?.Warn(message);
        }

        public static void Debug(string message, params object[] parameters)
        {
            // Formatting runs even when no logger exists, and a placeholder beyond the supplied
            // arguments throws FormatException; Debug("{0} of {1}", 2, 5) logs "2 of 5".
            Debug(string.Format(message, parameters));
        }

        public static void Info(string message, params object[] parameters)
        {
            Info(string.Format(message, parameters));
        }

        public static void Fatal(System.Exception exception, string message = null)
        {
            // The method group Fatal binds to the string overload, so the exception text goes out
            // at Fatal level.
            Log(Fatal, exception, message);
        }

        public static void Debug(System.Exception exception, string message = null)
        {
            Log(Debug, exception, message);
        }

        public static void Trace(System.Exception exception, string message = null)
        {
            Log(Trace, exception, message);
        }

        public static void Info(System.Exception exception, string message = null)
        {
            Log(Info, exception, message);
        }

        public static void Error(System.Exception exception, string message = null)
        {
            Log(Error, exception, message);
        }

        public static void Warn(string message, params object[] parameters)
        {
            Warn(string.Format(message, parameters));
        }

        public static void Trace(string message, params object[] parameters)
        {
            Trace(string.Format(message, parameters));
        }

        public static void DebugIf(bool condition, string message)
        {
            // The caller builds the message whatever the condition; only the write is skipped.
            LogIf(Debug, condition, message);
        }
    }
}
