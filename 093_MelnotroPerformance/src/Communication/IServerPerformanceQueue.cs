namespace Melnotro.Performance.Communication
{
    using System.Threading;

    /// <summary>
    /// Queue received from the client PerformanceEvents.
    /// </summary>
    /// <typeparam name="T">The type of PerformanceEvent.</typeparam>
    public interface IServerPerformanceQueue<T>
        where T : struct
    {
        /// <summary>
        /// Gets the system handle to wait when queue is disabled or empty.
        /// </summary>
        WaitHandle Handle { get; }

        /// <summary>
        /// Dequeue a performance event.
        /// </summary>
        /// <param name="performanceEvent">Out event.</param>
        /// <param name="timeSendMs">Out timestamp when the event was sent.</param>
        /// <returns>Returns true if the event is dequeued.</returns>
        bool TryDequeue(out T performanceEvent, out int timeSendMs);

        /// <summary>
        /// Enable enqueue PerformanceEvents.
        /// </summary>
        void EnableEnqueue();

        /// <summary>
        /// Disable enqueue PerformanceEvents.
        /// </summary>
        void DisableEnqueue();
    }
}
