namespace Melnotro.Performance.Communication
{
    /// <summary>
    /// Server receives the PerformanceEvents.
    /// </summary>
    public interface IPerformanceMonitorServer
    {
        /// <summary>
        /// Gets or sets the callback invoked when performance event is received.
        /// </summary>
        PerformanceEventCallback<PerformanceEvent> OnPerformanceEvent { get; set; }

        /// <summary>
        /// Start listening to the performance events.
        /// </summary>
        void StartListening();

        /// <summary>
        /// Stop listening to the performance events.
        /// </summary>
        void StopListening();

        /// <summary>
        /// Wait if it's already listening.
        /// </summary>
        /// <param name="timeoutMs">A timeout in milliseconds.</param>
        /// <returns>Returns true if it's already listening.</returns>
        bool IsListening(int timeoutMs);
    }
}
