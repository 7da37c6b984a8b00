namespace Melnotro.Sch.SignalCreator.Model
{
    using System.Collections.Generic;
    using Melnotro.Sch.Layer2Base.Design;
    using Rt_Util;

    /// <summary>
    /// Holds information about a bus-type signal.
    /// </summary>
    public class BusSignalContext : WideSignalContext
    {
        /// <summary>
        /// Gets the list of ids of (non-sheet entry) wide signals belonging to bus(es) creating this signal.
        /// </summary>
        public IReadOnlyList<Layer3Id> WideSignalsIds => this.wideSignalsIds;

        /// <summary>
        /// Duplicates are allowed and insertion order is kept.
        /// </summary>
        private readonly List<Layer3Id> wideSignalsIds = new List<Layer3Id>();

        /// <summary>
        /// Initializes a new instance of the <see cref="BusSignalContext"/> class.
        /// </summary>
        public BusSignalContext(int width, int offset, TBusKind kind, string prefix)
            : base(width, offset, kind, prefix)
        {
        }

        /// <inheritdoc/>
        public override SignalType GetSignalType() => SignalType.eBus;

        /// <summary>
        /// Adds a wide signal id to the list.
        /// </summary>
        /// <param name="newWideSignalId">The id to add.</param>
        public void AddWideSignalId(Layer3Id newWideSignalId) => this.wideSignalsIds.Add(newWideSignalId);

        /// <summary>
        /// Adds a wide signal id range to the list.
        /// </summary>
        /// <param name="newWideSignalsIds">The ids to add.</param>
        public void AddWideSignalsIds(IEnumerable<Layer3Id> newWideSignalsIds) => this.wideSignalsIds.AddRange(newWideSignalsIds);
    }
}
