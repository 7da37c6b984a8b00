namespace Melnotro.Sch.SignalCreator.Model
{
    /// <summary>
    /// Holds information about a normal signal; the derived contexts hold the bus, wide, sub and
    /// harness details.
    /// </summary>
    public class SignalContext
    {
        /// <summary>
        /// Gets the type of the signal this context belongs to.
        /// </summary>
        public virtual SignalType GetSignalType() => SignalType.eNormal;
    }
}
