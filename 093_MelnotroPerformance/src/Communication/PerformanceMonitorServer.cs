namespace Melnotro.Performance.Communication
{
    using System;
    using System.IO;
    using System.IO.Pipes;
    using System.Threading;

    /// <summary>
    /// Receives the performance events of one session over the named pipe
    /// "Melnotro.PerformanceMonitor.{sessionId}", one client at a time. Each event is a record of
    /// 12 bytes: event type, message, and the client's Environment.TickCount when it was sent.
    /// </summary>
    public sealed class PerformanceMonitorServer : IPerformanceMonitorServer, IDisposable
    {
        internal const int RecordSize = 12;
        private const int RetryDelayMs = 100;

        private readonly string pipeName;
        private readonly ManualResetEvent listeningEvent = new ManualResetEvent(false);
        private volatile bool stopRequested;
        private volatile NamedPipeServerStream pipe;

        /// <summary>
        /// Initializes a new instance of the <see cref="PerformanceMonitorServer"/> class.
        /// </summary>
        /// <param name="sessionId">The session both sides are started with.</param>
        public PerformanceMonitorServer(string sessionId)
        {
            pipeName = GetPipeName(sessionId);
        }

        /// <inheritdoc/>
        public PerformanceEventCallback<PerformanceEvent> OnPerformanceEvent { get; set; }

        /// <summary>
        /// Gets the pipe name of a session.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <returns>The pipe name.</returns>
        public static string GetPipeName(string sessionId) => "Melnotro.PerformanceMonitor." + sessionId;

        /// <inheritdoc/>
        public void StartListening()
        {
            stopRequested = false;
            new Thread(ListenLoop) { IsBackground = true, Name = "Performance monitor server" }.Start();
        }

        /// <summary>
        /// Stops delivering events and releases the pipe; a wait for a client is ended by a
        /// connection of its own.
        /// </summary>
        public void StopListening()
        {
            stopRequested = true;
            listeningEvent.Reset();
            try
            {
                using (var client = new NamedPipeClientStream(".", pipeName, PipeDirection.Out))
                {
                    client.Connect(RetryDelayMs);
                }
            }
            catch (Exception e) when (e is IOException || e is TimeoutException)
            {
                // No wait was pending.
            }
            pipe?.Dispose();
        }

        /// <inheritdoc/>
        public bool IsListening(int timeoutMs) => listeningEvent.WaitOne(timeoutMs);

        /// <inheritdoc/>
        public void Dispose()
        {
            StopListening();
            listeningEvent.Dispose();
        }

        private static bool ReadRecord(Stream stream, byte[] buffer)
        {
            for (var read = 0; read < buffer.Length;)
            {
                var count = stream.Read(buffer, read, buffer.Length - read);
                if (count == 0)
                {
                    return false;
                }
                read += count;
            }
            return true;
        }

        private void ListenLoop()
        {
            var buffer = new byte[RecordSize];
            while (!stopRequested)
            {
                try
                {
                    using (var server = new NamedPipeServerStream(pipeName, PipeDirection.In, 1))
                    {
                        pipe = server;
                        listeningEvent.Set();
                        server.WaitForConnection();
                        while (!stopRequested && ReadRecord(server, buffer))
                        {
                            var performanceEvent = new PerformanceEvent((PerformanceEventType)BitConverter.ToInt32(buffer, 0), BitConverter.ToUInt32(buffer, 4));
                            OnPerformanceEvent?.Invoke(ref performanceEvent, BitConverter.ToInt32(buffer, 8));
                        }
                    }
                }
                catch (Exception e) when (e is IOException || e is ObjectDisposedException)
                {
                    Thread.Sleep(RetryDelayMs);
                }
            }
        }
    }
}
