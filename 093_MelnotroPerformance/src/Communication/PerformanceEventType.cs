namespace Melnotro.Performance.Communication
{
    /// <summary>
    /// Type of performance monitor event.
    /// </summary>
    public enum PerformanceEventType
    {
        /// <summary>
        /// Begin: The client sends this event when starts to process thread messages.
        /// </summary>
        BeginDispatchMessage,

        /// <summary>
        /// End: The client sends this event when finished to process all thread messages.
        /// (or when it went to WaitForMultipleObject, or QS_ALLEVENTS)
        /// </summary>
        EndDispatchMessage,

        /// <summary>
        /// The client sends this event when began to check if process synchronize with the server.
        /// </summary>
        BeginCheckSynchronize,

        /// <summary>
        /// The client sends this event after end to check if process synchronize with the server.
        /// </summary>
        EndCheckSynchronize,
    }
}
