/*
 * Connects the UI logging facade to the host's log manager. Initialize gets the manager from the
 * client API and, only when logging is enabled, adds an adapter that forwards Debug, Info and
 * Error messages to a logger named UILogger.
 */
using Melnotro.Controls.Wpf.Reporting;
using DXP;

namespace Melnotro.Edp.UI.Utils
{
    public static class UILoggerInitializer
    {
        private class X2Logger: ILogger
        {
            private readonly RT_LoggerInterfaces.ILogger logger;

            public X2Logger(RT_LoggerInterfaces.ILogManager manager)
            {
                this.logger = manager.CreateLogger("UILogger");
            }

            public void Debug(string message) => this.logger.Debug(message);

            public void Info(string message) => this.logger.Info(message);

            public void Error(string message) => logger.Error(message);
        }
        public static void Initialize()
        {
            var manager = GlobalVars.Client.GetClientAPI().GetLogManager();
            if (manager.GetLoggingEnabled())
            {
                UILogger.Logger.Add(new X2Logger(manager));
            }
        }
    }
}
