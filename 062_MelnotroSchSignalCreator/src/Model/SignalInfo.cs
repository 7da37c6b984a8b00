namespace Melnotro.Sch.SignalCreator.Model
{
    using System.Collections.Generic;
    using System.Linq;

    /// <summary>
    /// A compiled signal (net): its full name, its context (normal, bus, wide, sub, harness), its
    /// pins and the other objects it was traced through. Adding a pin or object makes this signal
    /// that object's global or local signal.
    /// </summary>
    [System.Diagnostics.DebuggerDisplay("{FullNameInfo.FullName}")]
    public abstract class SignalInfo : Layer3ObjectBase
    {
        private readonly List<PinInfo> pins = new List<PinInfo>();
        private readonly List<ObjectInfo> objects = new List<ObjectInfo>();

        protected SignalInfo(Layer3Id id, SignalFullNameInfo fullNameInfo, SignalContext context)
            : base(id)
        {
            this.FullNameInfo = fullNameInfo;
            this.Context = context;
        }

        public SignalFullNameInfo FullNameInfo { get; }

        public SignalContext Context { get; }

        /// <summary>
        /// Gets or sets whether the signal is a hidden net: it is made of hidden pins only.
        /// </summary>
        public bool IsHidden { get; set; }

        /// <summary>
        /// Gets the objects other than pins, in the order they were added.
        /// </summary>
        public IReadOnlyList<ObjectInfo> Objects => this.objects;

        public abstract SignalRange GetRange();

        public IReadOnlyList<ObjectInfo> GetNonPinObjects() => this.objects;

        public int GetCountOfNonPinObjects() => this.objects.Count;

        public SignalType GetSignalType() => this.Context.GetSignalType();

        /// <summary>
        /// Gets the signal's pins; hidden (power) pins, which join a net by name rather than by a
        /// wire, only when <paramref name="withNonConnectionPin"/> is set.
        /// </summary>
        public IReadOnlyList<PinInfo> GetPins(bool withNonConnectionPin)
        {
            return withNonConnectionPin ? this.pins : this.pins.Where(pin => !pin.Value.IsHidden()).ToList();
        }

        public void AddPin(PinInfo pin)
        {
            this.pins.Add(pin);
            pin.SetSignal(this);
        }

        public void AddObjects(IEnumerable<ObjectInfo> newObjects)
        {
            foreach (var objectInfo in newObjects)
            {
                this.objects.Add(objectInfo);
                objectInfo.SetSignal(this);
            }
        }
    }
}
