namespace Melnotro.Sch.SignalCreator.Model
{
    using System.Collections.Generic;
    using Rt_Util;

    /// <summary>
    /// Holds information about a wide signal: the bus range it spans and the ids of its
    /// single-bit sub signals.
    /// </summary>
    public class WideSignalContext : SignalContext
    {
        private readonly List<Layer3Id> subSignalsIds = new List<Layer3Id>();

        /// <summary>
        /// Initializes a new instance of the <see cref="WideSignalContext"/> class.
        /// </summary>
        public WideSignalContext(int width, int offset, TBusKind kind, string prefix)
        {
            this.Width = width;
            this.Offset = offset;
            this.Kind = kind;
            this.Prefix = prefix;
        }

        /// <summary>
        /// Gets the number of bits of the range.
        /// </summary>
        public int Width { get; }

        /// <summary>
        /// Gets the lowest index of the range.
        /// </summary>
        public int Offset { get; }

        /// <summary>
        /// Gets the kind (order) of the range.
        /// </summary>
        public TBusKind Kind { get; }

        /// <summary>
        /// Gets the start of the full name up to and including the bus prefix.
        /// </summary>
        public string Prefix { get; }

        /// <summary>
        /// Gets the ids of the sub signals, in the order they were added.
        /// </summary>
        public IReadOnlyList<Layer3Id> SubSignalsIds => this.subSignalsIds;

        /// <inheritdoc/>
        public override SignalType GetSignalType() => SignalType.eWide;

        public void AddSubSignalId(Layer3Id subSignalId) => this.subSignalsIds.Add(subSignalId);

        public void AddSubSignalsIds(IEnumerable<Layer3Id> subSignalsIds) => this.subSignalsIds.AddRange(subSignalsIds);
    }
}
