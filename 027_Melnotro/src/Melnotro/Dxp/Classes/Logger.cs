/*
 * Forwards messages to one static logger created for a source label, at fatal, error, warn, info,
 * debug and trace levels. Initialize must run first; until then, or if the host returns no log
 * manager or logger, the null-conditional calls log nothing. The exception overloads format the
 * exception, optionally after a message, and send it to the matching string overload. The format
 * overloads apply string.Format first.
 */
using DXP;
using RT_LoggerInterfaces;
using System;

namespace Melnotro.Dxp.Classes
{
    public static class Logger
    {
        /// <summary>
        /// Shared by every method. It is null before Initialize, or when any step of the host chain
        /// returns null, and each later Initialize call replaces it.
        /// </summary>
        private static ILogger logger;

        public static void Initialize(string sourceLabel)
        {
            // Each step is null-conditional, so a missing client API or log manager leaves the
            // logger null instead of throwing.
            logger = GlobalVars.ClientApi?.GetLogManager()?.CreateLogger(sourceLabel);
        }

        private static string ExceptionToString(Exception exception)
        {
            return exception.ToString();
        }

        public static void Fatal(string message)
        {
            logger?.Fatal(message);
        }

        private static void LogIf(Action<string> log, bool condition, string message)
        {
            if (condition)
            {
                // Only logs when condition is true; DebugIf and WarnIf both go through here.
                log.Invoke(message);
            }
        }

        private static void Log(Action<string> log, Exception exception, string message = null)
        {
            // Exception.ToString includes the exception type, its message and the stack trace.
            string exceptionString = ExceptionToString(exception);
            if (message != null)
            {
                // For example, message "Load" gives "Load: " followed by the exception text; with
                // no message, only the exception text is logged.
                log.Invoke(string.Format("{0}: {1}", message, exceptionString));
                return;
            }

            log.Invoke(exceptionString);
        }

        public static void Fatal(Exception exception, string message = null)
        {
            Log(Fatal, exception, message);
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
            // string.Format runs even when no logger exists, so a malformed format string still
            // throws FormatException.
            Debug(string.Format(message, parameters));
        }

        public static void Info(string message, params object[] parameters)
        {
            Info(string.Format(message, parameters));
        }

        public static void Debug(Exception exception, string message = null)
        {
            Log(Debug, exception, message);
        }

        public static void Trace(Exception exception, string message = null)
        {
            Log(Trace, exception, message);
        }

        public static void Info(Exception exception, string message = null)
        {
            Log(Info, exception, message);
        }

        public static void Error(Exception exception, string message = null)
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
            LogIf(Debug, condition, message);
        }

        public static void WarnIf(bool condition, string message)
        {
            LogIf(Warn, condition, message);
        }
    }
}
