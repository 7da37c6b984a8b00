namespace Melnotro.Performance.Communication
{
    using System;
    using System.Collections.Concurrent;
    using System.IO;
    using System.IO.Pipes;
    using System.Threading;

    /// <summary>
    /// Sends performance events to the <see cref="PerformanceMonitorServer"/> of a session. Events
    /// are queued and written by a thread of their own, so the sender never waits for the pipe; an
    /// event that can't be delivered because no server listens is dropped.
    /// </summary>
    public sealed class PerformanceMonitorClient : IPerformanceMonitorClient, IDisposable
    {
        private const int MaxQueuedEvents = 10000;
        private const int ConnectTimeoutMs = 100;

        private readonly string pipeName;
        private readonly BlockingCollection<byte[]> queue = new BlockingCollection<byte[]>(MaxQueuedEvents);
        private readonly CancellationTokenSource stopSource = new CancellationTokenSource();
        private int pendingEvents;

        /// <summary>
        /// Initializes a new instance of the <see cref="PerformanceMonitorClient"/> class.
        /// </summary>
        /// <param name="sessionId">The session the monitor was started with.</param>
        public PerformanceMonitorClient(string sessionId)
        {
            pipeName = PerformanceMonitorServer.GetPipeName(sessionId);
            new Thread(SendLoop) { IsBackground = true, Name = "Performance monitor client" }.Start();
        }

        /// <summary>
        /// Queues the event with the current tick count.
        /// </summary>
        /// <param name="performanceEvent">The event.</param>
        /// <returns>False when the queue is full.</returns>
        public bool SendPerformanceEvent(ref PerformanceEvent performanceEvent)
        {
            var record = new byte[PerformanceMonitorServer.RecordSize];
            BitConverter.GetBytes((int)performanceEvent.EventType).CopyTo(record, 0);
            BitConverter.GetBytes(performanceEvent.Message).CopyTo(record, 4);
            BitConverter.GetBytes(Environment.TickCount).CopyTo(record, 8);
            Interlocked.Increment(ref pendingEvents);
            if (queue.TryAdd(record))
            {
                return true;
            }
            Interlocked.Decrement(ref pendingEvents);
            return false;
        }

        /// <inheritdoc/>
        public bool WaitForSendEvents(int timeoutMs) => SpinWait.SpinUntil(() => Volatile.Read(ref pendingEvents) == 0, timeoutMs);

        /// <inheritdoc/>
        public void Dispose()
        {
            stopSource.Cancel();
        }

        private void SendLoop()
        {
            NamedPipeClientStream pipe = null;
            try
            {
                foreach (var record in queue.GetConsumingEnumerable(stopSource.Token))
                {
                    try
                    {
                        if (pipe == null)
                        {
                            pipe = new NamedPipeClientStream(".", pipeName, PipeDirection.Out);
                            pipe.Connect(ConnectTimeoutMs);
                        }
                        pipe.Write(record, 0, record.Length);
                        pipe.Flush();
                    }
                    catch (Exception e) when (e is IOException || e is TimeoutException)
                    {
                        pipe?.Dispose();
                        pipe = null;
                    }
                    Interlocked.Decrement(ref pendingEvents);
                }
            }
            catch (OperationCanceledException)
            {
                // Disposed.
            }
            finally
            {
                pipe?.Dispose();
            }
        }
    }
}
