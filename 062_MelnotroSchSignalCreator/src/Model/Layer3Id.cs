namespace Melnotro.Sch.SignalCreator.Model
{
    using System;
    using System.Diagnostics;
    using System.Threading;

    /// <summary>
    /// Identifies an object of the compiled ("layer 3") model. Each <see cref="Create"/> gives a
    /// new id for the lifetime of the process; the default value is <see cref="Empty"/>.
    /// </summary>
    [DebuggerDisplay("{id}")]
    public readonly struct Layer3Id : IEquatable<Layer3Id>, IComparable<Layer3Id>
    {
        private static long lastId;

        private readonly long id;

        private Layer3Id(long id)
        {
            this.id = id;
        }

        public static Layer3Id Empty { get; } = default;

        public static Layer3Id Create() => new Layer3Id(Interlocked.Increment(ref lastId));

        public static bool operator ==(Layer3Id a, Layer3Id b) => a.id == b.id;

        public static bool operator !=(Layer3Id a, Layer3Id b) => a.id != b.id;

        public bool Equals(Layer3Id other) => this.id == other.id;

        public override bool Equals(object obj) => obj is Layer3Id other && this.Equals(other);

        public override int GetHashCode() => this.id.GetHashCode();

        public int CompareTo(Layer3Id other) => this.id.CompareTo(other.id);

        public override string ToString() => this.id.ToString(System.Globalization.CultureInfo.InvariantCulture);
    }
}
