/*
 * Sends this module's log calls to a single logger taken from the client's log manager and kept in
 * static state, so any class can log without passing it around. Every call is dropped while the
 * logger is still null, which is the case until Initialize runs. Exception overloads write the
 * optional message and the exception text as two separate entries at the chosen level.
 */
using System;
using System.Threading;
using RT_ClientServerInterface;
using RT_LoggerInterfaces;

namespace Melnotro.ClientWebSocketWrapper
{
    public static class Logger
    {
        private static ILogger logger;
        private static int mainThreadId;

        public static void Initialize(IClient client)
        {
            // Records the id of the thread that calls Initialize, which is the factory caller's
            // thread.
            mainThreadId = Thread.CurrentThread.ManagedThreadId;
            logger = client.GetClientAPI().GetLogManager().CreateLogger("ClientWebSocketProvider");
        }

        public static int MainThreadId()
        {
            return mainThreadId;
        }

        private static string ExceptionToString(Exception exception)
        {
            return exception.ToString();
        }

        private static void LogIf(Action<string> log, bool condition, string message)
        {
            if (condition)
            {
                log(message);
            }
        }

        /// <summary>
        /// A null message skips the first entry, so only the exception text is logged.
        /// </summary>
        private static void Log(Action<string> log, Exception exception, string message = null)
        {
            if (message != null)
            {
                log(message);
            }
            log(ExceptionToString(exception));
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

        /// <summary>
        /// The arguments are formatted before the null check, so formatting errors throw even when
        /// no logger is set.
        /// </summary>
        public static void Debug(string message, params object[] parameters)
        {
            Debug(string.Format(message, parameters));
        }

        public static void Fatal(Exception exception, string message = null)
        {
            Log(Fatal, exception, message);
        }

        public static void Debug(Exception exception, string message = null)
        {
            Log(Debug, exception, message);
        }

        public static void Trace(Exception exception, string message = null)
        {
            Log(Trace, exception, message);
        }

        public static void DebugIf(bool condition, string message)
        {
            LogIf(Debug, condition, message);
        }
    }
}
