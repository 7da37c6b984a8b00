/*
 * Adds a uniquely named NLog file target, plus a rule that routes one logger to it, into the
 * global configuration, and takes both out again on Dispose. The run's messages reach its file
 * only between construction and disposal.
 */
using System;
using NLog;
using NLog.Config;
using NLog.Targets;

namespace ComponentSync.Server.Utility
{
    /// <summary>
    /// While it lives, what the executor's logger writes also goes to the run's log file.
    /// </summary>
    public sealed class SynchronizationExecutionLogging : IDisposable
    {
        private readonly FileTarget target;
        private readonly LoggingRule rule;

        public SynchronizationExecutionLogging(string loggerName, string logFilePath)
        {
            // The random suffix keeps several instances alive at once from clashing, since Dispose
            // removes the target by its name.
            target = new FileTarget("Execution_" + Guid.NewGuid().ToString("N"))
            {
                FileName = logFilePath,
                Layout = "${longdate} ${level:uppercase=true} ${message}"
            };
            rule = new LoggingRule(loggerName, LogLevel.Debug, target);

            var configuration = LogManager.Configuration ?? new LoggingConfiguration();
            configuration.AddTarget(target);
            configuration.LoggingRules.Add(rule);
            LogManager.Configuration = configuration;
        }

        public void Dispose()
        {
            var configuration = LogManager.Configuration;
            configuration.LoggingRules.Remove(rule);
            configuration.RemoveTarget(target.Name);
            LogManager.Configuration = configuration;
            target.Dispose();
        }
    }
}
