namespace Melnotro.Sch.SignalCreator.Model
{
    /// <summary>
    /// Holds information about a harness-type signal.
    /// </summary>
    public class HarnessSignalContext : SignalContext
    {
        /// <summary>
        /// Gets the type of the source signal harness instance, if existing; otherwise <c>null</c>.
        /// </summary>
        public string HarnessType { get; }

        /// <summary>
        /// Initializes a new instance of the <see cref="HarnessSignalContext"/> class.
        /// </summary>
        public HarnessSignalContext(string harnessType)
        {
            // null means no source harness type, and HasHarnessType depends on that.
            this.HarnessType = harnessType;
        }

        /// <summary>
        /// Checks whether the source signal harness type is defined.
        /// If it is - the <see cref="HarnessType"/> signal harness type is used as the type of the port on the sheet symbols for this signal.
        /// </summary>
        public bool HasHarnessType() => this.HarnessType != null;

        /// <inheritdoc/>
        public override SignalType GetSignalType() => SignalType.eHarness;
    }
}
