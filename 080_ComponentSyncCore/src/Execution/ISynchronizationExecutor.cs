using System;
using System.Threading;

namespace ComponentSync.Core.Execution
{
    /// <summary>
    /// Runs one synchronization of a configuration and reports its progress.
    /// </summary>
    public interface ISynchronizationExecutor
    {
        SynchronizationResult Execute();

        CancellationTokenSource CancellationTokenSourceIfSupported { get; }

        string NLogLoggerName { get; }

        event EventHandler<SynchronizationProgressEventArgs> Progress;
    }
}
