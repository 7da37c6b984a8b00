namespace Melnotro.Sch.SignalCreator.Model
{
    /// <summary>
    /// Holds information about a single bit of a wide signal.
    /// </summary>
    public class SubSignalContext : SignalContext
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="SubSignalContext"/> class.
        /// </summary>
        public SubSignalContext(int index, string busSignalPrefix)
        {
            this.Index = index;
            this.BusSignalPrefix = busSignalPrefix;
        }

        /// <summary>
        /// Gets the bit's index within the bus.
        /// </summary>
        public int Index { get; }

        /// <summary>
        /// Gets the start of the full name up to and including the bus prefix.
        /// </summary>
        public string BusSignalPrefix { get; }

        /// <summary>
        /// Gets the id of the wide signal this bit belongs to, or <see cref="Layer3Id.Empty"/>.
        /// </summary>
        public Layer3Id WideSignalId { get; private set; } = Layer3Id.Empty;

        /// <inheritdoc/>
        public override SignalType GetSignalType() => SignalType.eSub;

        public void SetWideSignalId(Layer3Id wideSignalId) => this.WideSignalId = wideSignalId;
    }
}
