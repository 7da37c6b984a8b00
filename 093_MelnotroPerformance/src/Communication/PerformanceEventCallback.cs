namespace Melnotro.Performance.Communication
{
    /// <summary>
    /// Client PerformanceEvent Callback.
    /// </summary>
    /// <typeparam name="T">Type of PerformanceEvent.</typeparam>
    /// <param name="performanceEvent">The event.</param>
    /// <param name="timeSendMs">The timestamp when the event was sent.</param>
    public delegate void PerformanceEventCallback<T>(ref T performanceEvent, int timeSendMs)
        where T : struct;
}
