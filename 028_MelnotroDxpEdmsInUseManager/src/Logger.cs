/*
 * Thin wrapper over a host logger named "InUseManager", which each instance gets from the client's
 * log manager when it is built. The exception overloads write two entries at the same level: the
 * optional message first, then the exception's full ToString text.
 */
using System;
using DXP;
using RT_LoggerInterfaces;

namespace Melnotro.Dxp.Edms.InUseManager
{
    internal sealed class Logger
    {
        private readonly ILogger logger;

        public Logger()
        {
            logger = GlobalVars.Client.GetClientAPI().GetLogManager().CreateLogger("InUseManager");
        }

        public void Fatal(string message)
        {
            logger.Fatal(message);
        }

        public void Info(string message)
        {
            logger.Info(message);
        }

        public void Debug(string message)
        {
            logger.Debug(message);
        }

        public void Trace(string message)
        {
            logger.Trace(message);
        }

        public void Error(string message)
        {
            logger.Error(message);
        }

        public void Warn(string message) {
            logger.Warn(message);
        }

        public void Fatal(Exception exception, string message = null)
        {
            Log(Fatal, exception, message);
        }

        public void Error(Exception exception, string message = null)
        {
            Log(Error, exception, message);
        }

        public void Warn(Exception exception, string message = null) {
            Log(Warn, exception, message);
        }

        private static string ExceptionToString(Exception exception) {
            return exception.ToString();
        }

        /// <summary>
        /// The level arrives as one of the string overloads. For example, Fatal(ex, "x") logs "x"
        /// and then the exception text through Fatal(string); a null message skips the first entry.
        /// </summary>
        private static void Log(Action<string> log, Exception exception, string message = null)
        {
            if (message != null)
            {
                log(message);
            }
            log(ExceptionToString(exception));
        }
    }
}
