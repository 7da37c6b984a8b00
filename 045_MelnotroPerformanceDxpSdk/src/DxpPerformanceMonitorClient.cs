using Melnotro.Performance.Communication;
using RT_LoggerInterfaces;
using RT_PerformanceMonitor;
using System;

namespace Melnotro.Performance.DxpSdk
{
    /// <summary>This class implements the <see cref="RT_PerformanceMonitor.IPerformanceMonitorClient" /> interface and uses <see cref="Melnotro.Performance.Communication.IPerformanceMonitorClient" />
    /// to send the performance measurement results to the server.
    /// </summary>
    internal sealed class DxpPerformanceMonitorClient : RT_PerformanceMonitor.IPerformanceMonitorClient
    {
        private const int LogSendEventFailurePeriodMs = 60000;
        private readonly Communication.IPerformanceMonitorClient performanceMonitorClient;
        private readonly ILogger logger;
        /// <summary>
        /// Starts at 0, so the first failure is logged only when the current tick count is more
        /// than 60000 ms away from 0.
        /// </summary>
        private int logSendEventFailureLastTime;

        /// <summary>Initializes a new instance of the <see cref="DxpPerformanceMonitorClient" /> class.</summary>
        /// <param name="performanceMonitorClient">The client object that is used to send the performance measurement results to the server.</param>
        /// <param name="logger">The logger.</param>
        public DxpPerformanceMonitorClient(Communication.IPerformanceMonitorClient performanceMonitorClient, ILogger logger)
        {
            this.performanceMonitorClient = performanceMonitorClient;
            this.logger = logger;
        }

        /// <summary>Notifies of beginning of message dispatching.</summary>
        /// <param name="argMessage">The message code.</param>
        public void BeginDispatchMessage(uint argMessage)
        {
            PerformanceEvent performanceEvent = new PerformanceEvent(PerformanceEventType.BeginDispatchMessage, argMessage);

            // A failed send is only logged and never retried or thrown, so monitoring problems
            // never interrupt message dispatching.
            if (!performanceMonitorClient.SendPerformanceEvent(ref performanceEvent))
                LogSendEventFailure();
        }

        /// <summary>Notifies of ending of message dispatching.</summary>
        /// <param name="argMessage">The message code.</param>
        public void EndDispatchMessage(uint argMessage)
        {
            PerformanceEvent performanceEvent = new PerformanceEvent(PerformanceEventType.EndDispatchMessage, argMessage);

            if (!performanceMonitorClient.SendPerformanceEvent(ref performanceEvent))
                LogSendEventFailure();
        }

        /// <summary>Notifies of beginning of CheckSynchronize call.</summary>
        public void BeginCheckSynchronize()
        {
            PerformanceEvent performanceEvent = new PerformanceEvent(PerformanceEventType.BeginCheckSynchronize);

            if (!performanceMonitorClient.SendPerformanceEvent(ref performanceEvent))
                LogSendEventFailure();
        }

        /// <summary>Notifies of ending of CheckSynchronize call.</summary>
        public void EndCheckSynchronize()
        {
            PerformanceEvent performanceEvent = new PerformanceEvent(PerformanceEventType.EndCheckSynchronize);

            if (!performanceMonitorClient.SendPerformanceEvent(ref performanceEvent))
                LogSendEventFailure();
        }

        /// <summary>Releases all the resources used by this object.</summary>
        public void DoDispose()
        {
            (performanceMonitorClient as IDisposable)?.Dispose();
        }

        /// <summary>
        /// Logs at most one warning per period, so a monitoring server that stays unreachable does
        /// not flood the log with a warning for every event.
        /// </summary>
        private void LogSendEventFailure()
        {
            int tickCount = Environment.TickCount;

            // Environment.TickCount wraps from Int32.MaxValue to Int32.MinValue after about 24.9
            // days, so the difference may be negative. Math.Abs keeps the check working across the
            // wrap, and because the subtraction is unchecked it wraps too: a last time of
            // 2147480000 and a current tick of -2147480000 give a difference of 7296.
            if (Math.Abs(tickCount - logSendEventFailureLastTime) > LogSendEventFailurePeriodMs)
            {
                logSendEventFailureLastTime = tickCount;
                // The logger may be null; in that case the failure is dropped without a trace, but
                // the timestamp is still updated.
                logger?.Warn("Performance event sending has failed");
            }
        }
    }
}
