namespace Melnotro.Sch.SignalCreator.Model
{
    /// <summary>
    /// The designators of a compiled part: of its component (e.g. "U1") and of the part itself
    /// (e.g. "U1A" for part A of a multi-part component), both logical (as on the sheet) and
    /// physical (as annotated for the sheet instance).
    /// </summary>
    public class PartFullDesignatorInfo
    {
        public PartFullDesignatorInfo(string componentLogicalDesignator, string componentPhysicalDesignator, string partSuffix)
        {
            this.ComponentLogicalDesignator = componentLogicalDesignator;
            this.ComponentPhysicalDesignator = componentPhysicalDesignator;
            this.PartSuffix = partSuffix;
        }

        public PartFullDesignatorInfo(PartFullDesignatorInfo other)
            : this(other.ComponentLogicalDesignator, other.ComponentPhysicalDesignator, other.PartSuffix)
        {
        }

        public string ComponentLogicalDesignator { get; private set; }

        public string ComponentPhysicalDesignator { get; private set; }

        /// <summary>
        /// Gets the part's suffix within its component ("A", "B"...), empty for a single-part component.
        /// </summary>
        public string PartSuffix { get; }

        public string PartLogicalDesignator => this.ComponentLogicalDesignator + this.PartSuffix;

        public string PartPhysicalDesignator => this.ComponentPhysicalDesignator + this.PartSuffix;

        public string PartLogicalDesignatorForDisplay => this.PartLogicalDesignator;

        public string PartPhysicalDesignatorForDisplay => this.PartPhysicalDesignator;

        public void SetLogicalDesignator(string designator) => this.ComponentLogicalDesignator = designator;

        /// <summary>
        /// Gets whether the physical designator was calculated (annotated) rather than taken from the sheet.
        /// </summary>
        public bool IsPhysicalDesignatorCalculated { get; private set; }

        public void SetPhysicalDesignator(string designator, bool isCalculated)
        {
            this.ComponentPhysicalDesignator = designator;
            this.IsPhysicalDesignatorCalculated = isCalculated;
        }
    }
}
