using System;
using ComponentSync.Core.Configuration;
using ComponentSync.Core.PartSyncExecution;

namespace ComponentSync.Core.Execution
{
    public static class SynchronizationExecutorFactory
    {
        /// <summary>
        /// The executor of the configuration's kind; the work folder is for executors that stage files.
        /// </summary>
        public static ISynchronizationExecutor CreateExecutor(SynchronizationConfiguration configuration, string workFolder)
        {
            if (configuration is PartSyncConfiguration partSyncConfiguration)
            {
                return new PartSyncExecutor(partSyncConfiguration);
            }

            throw new NotSupportedException($"No synchronization executor for {configuration.GetType().Name}.");
        }
    }
}
