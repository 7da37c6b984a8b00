using System;

namespace Melnotro.Performance;

/// <summary>
/// Interface to capture the callstacks of threads in the current process.
/// </summary>
public interface ICallstackCapturer : IDisposable
{
    /// <summary>
    /// Starts capture callstacks.
    /// </summary>
    void StartCapture();

    /// <summary>
    /// Stops capture callstacks.
    /// </summary>
    void StopCapture();

    /// <summary>
    /// Sets interval to normal capture rate.
    /// </summary>
    void SetNormalCaptureRate();

    /// <summary>
    /// Sets interval to alert capture rate.
    /// </summary>
    /// <param name="comment">Alert comment.</param>
    void SetAlertCaptureRate(string comment);

    /// <summary>
    /// This event is executed when the system needs to dump the callstacks.
    /// </summary>
    event DumpCallstacksEventHandler DumpCallstacksEvent;
}
