namespace Melnotro.Performance.Communication
{
    /// <summary>
    /// Performance monitor client to send performance events to the server.
    /// </summary>
    public interface IPerformanceMonitorClient
    {
        /// <summary>
        /// Send a performance event to the server.
        /// </summary>
        /// <param name="performanceEvent">The event.</param>
        /// <returns>Returns if the event is sent.</returns>
        bool SendPerformanceEvent(ref PerformanceEvent performanceEvent);

        /// <summary>
        /// Wait until all buffered events are sent to the server.
        /// </summary>
        /// <param name="timeoutMs">A timeout in milliseconds.</param>
        /// <returns>Returns true if all events are sent.</returns>
        bool WaitForSendEvents(int timeoutMs);
    }
}
