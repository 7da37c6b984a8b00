namespace Melnotro.Performance.Communication
{
    using System.Threading;

    /// <summary>
    /// Queue PerformanceEvents to send from the client to the server.
    /// </summary>
    /// <typeparam name="T">The type of PerformanceEvent.</typeparam>
    public interface IClientPerformanceQueue<T>
        where T : struct
    {
        /// <summary>
        /// Enqueue a performance event.
        /// </summary>
        /// <param name="performanceEvent">The event.</param>
        /// <returns>Returns if the event is enqueued.</returns>
        bool Enqueue(ref T performanceEvent);

        /// <summary>
        /// Gets the system handle to wait when queue is disabled or empty.
        /// </summary>
        WaitHandle Handle { get; }
    }
}
