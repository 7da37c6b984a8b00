// Stand-in for the host's Melnotro.Controls.Wpf.Reporting.UILogger: the UI controls' log, passed to every logger added.
using System.Collections.Generic;

namespace Melnotro.Controls.Wpf.Reporting
{
    public class UILogger : ILogger
    {
        private readonly List<ILogger> loggers = new List<ILogger>();

        public static UILogger Logger { get; } = new UILogger();

        public void Add(ILogger logger) => loggers.Add(logger);

        public void Debug(string message) => loggers.ForEach(logger => logger.Debug(message));

        public void Info(string message) => loggers.ForEach(logger => logger.Info(message));

        public void Error(string message) => loggers.ForEach(logger => logger.Error(message));
    }
}
