namespace Melnotro.Sch.SignalCreator.Model
{
    using Melnotro.Sch.Core.Design;
    using Melnotro.Sch.SignalCreator.Project;
    using Rt_Schematic;

    /// <summary>
    /// A part pin on one sheet instance, with the physical designator of its part on that instance.
    /// </summary>
    public class PinInfo : BaseObjectInfo
    {
        /// <param name="partDesignator">The physical designator of the owner part, e.g. "U1".</param>
        /// <param name="partUniqueId">The unique id of the owner part.</param>
        /// <param name="pinName">The pin's name (its designator), e.g. "3".</param>
        public PinInfo(Layer3Id id, Pin pin, HierarchyPath hierarchyPath, string partDesignator, string partUniqueId, string pinName)
            : base(id, TObjectId.eObjectIdPin, pin, hierarchyPath)
        {
            this.PartDesignator = partDesignator;
            this.PartUniqueId = partUniqueId;
            this.PinName = pinName;
        }

        public new Pin Value => (Pin)base.Value;

        public string PartDesignator { get; }

        public string PartUniqueId { get; }

        public string PinName { get; }

        /// <summary>
        /// Gets the compiled part the pin belongs to, once the part has taken it (<see cref="PartInfo.AddPins"/>).
        /// </summary>
        public PartInfo Part { get; private set; }

        public bool DoesItComeFromAlternatePart() => this.Part?.IsAlternatePart == true;

        internal void SetPart(PartInfo part) => this.Part = part;

        /// <summary>
        /// Gets the part designator and the pin designator joined by <paramref name="separator"/>, e.g. "U1.3".
        /// </summary>
        public string GetDesignator(string separator) => this.PartDesignator + separator + this.Value.Designator;
    }
}
