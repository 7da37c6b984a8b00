namespace Melnotro.Sch.SignalCreator.Model
{
    using System.Collections.Generic;
    using Melnotro.Sch.Layer2Base.Design;

    /// <summary>
    /// Holds information about a global (first-level of project hierarchy) signal.
    /// </summary>
    [System.Diagnostics.DebuggerDisplay("{FullNameInfo.FullName}")]
    public class GlobalSignalInfo : SignalInfo
    {
        /// <summary>
        /// Gets the list of local signals belonging to this global signal instance.
        /// </summary>
        public IReadOnlyList<LocalSignalInfo> LocalSignals => this.localSignals;

        /// <summary>
        /// Initializes a new instance of the <see cref="GlobalSignalInfo"/> class.
        /// </summary>
        public GlobalSignalInfo(Layer3Id id, SignalFullNameInfo fullNameInfo)
            : this(id, fullNameInfo, new SignalContext())
        {
        }

        /// <summary>
        /// Filled only through the Add methods, with duplicates allowed and order kept.
        /// </summary>
        private readonly List<LocalSignalInfo> localSignals = new List<LocalSignalInfo>();

        /// <summary>
        /// Initializes a new instance of the <see cref="GlobalSignalInfo"/> class.
        /// </summary>
        public GlobalSignalInfo(Layer3Id id, SignalFullNameInfo fullNameInfo, SignalContext context)
            : base(id, fullNameInfo, context)
        {
        }

        /// <inheritdoc/>
        public override SignalRange GetRange() => SignalRange.eGlobal;

        /// <summary>
        /// Adds a local signal to the list.
        /// </summary>
        /// <param name="newLocalSignal">The local signal to add.</param>
        public void AddLocalSignal(LocalSignalInfo newLocalSignal) => this.localSignals.Add(newLocalSignal);

        /// <summary>
        /// Adds a local signal range to the list.
        /// </summary>
        /// <param name="newLocalSignals">The local signals to add.</param>
        public void AddLocalSignals(IEnumerable<LocalSignalInfo> newLocalSignals) => this.localSignals.AddRange(newLocalSignals);
    }
}
