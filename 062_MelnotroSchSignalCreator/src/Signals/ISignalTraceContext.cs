namespace Melnotro.Sch.SignalCreator.Signals
{
    /// <summary>
    /// The signal calculation a naming function runs for; <see cref="SignalsCreator"/> is one.
    /// </summary>
    public interface ISignalTraceContext
    {
    }
}
