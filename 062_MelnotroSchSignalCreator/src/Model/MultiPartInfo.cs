/*
 * Gathers the placed parts of one component through AddSubPart and answers questions about the
 * whole component on their behalf. Every property except FullDesignatorInfo, the pins and the slot
 * queries is read from the first part added. So at least one part must be added before any of them
 * is read; with none, subParts[0] throws ArgumentOutOfRangeException. Pins are collected from all
 * parts, and the slot queries look at each part's CurrentPartId.
 */
namespace Melnotro.Sch.SignalCreator.Model
{
    using System.Collections.Generic;
    using System.Linq;
    using Melnotro.Sch.Core.Design;
    using Melnotro.Sch.Layer2Base.Design.Geometry;
    using Melnotro.Sch.SignalCreator.Project;
    using RT_Library;

    /// <summary>
    /// A multi-part component: the parts of one component placed on the sheets (e.g. U1A, U1B).
    /// What the component itself shows comes from its first part.
    /// </summary>
    public class MultiPartInfo : Layer3ObjectBase, IPartInfo
    {
        /// <summary>
        /// The order of adding decides which part comes first and so supplies the shared values.
        /// </summary>
        private readonly List<PartInfo> subParts = new List<PartInfo>();

        public MultiPartInfo(Layer3Id id, PartFullDesignatorInfo fullDesignatorInfo)
            : base(id)
        {
            this.FullDesignatorInfo = fullDesignatorInfo;
        }

        public PartFullDesignatorInfo FullDesignatorInfo { get; }

        /// <summary>
        /// This and the other single-value members take the first part's value as the whole
        /// component's.
        /// </summary>
        public Part Part => this.subParts[0].Part;

        public HierarchyPath HierarchyPath => this.subParts[0].HierarchyPath;

        public string UniqueId => this.subParts[0].UniqueId;

        public bool IsAlternatePart => this.subParts[0].IsAlternatePart;

        /// <summary>
        /// Gets whether no placed part of the component has the part id (slot) <paramref name="slotNumber"/>.
        /// </summary>
        public bool IsSlotEmpty(int slotNumber) => this.subParts.All(subPart => subPart.Part.CurrentPartId != slotNumber);

        /// <summary>
        /// There is no duplicate check; a part added twice appears twice in GetPins and in the used
        /// slots.
        /// </summary>
        public void AddSubPart(PartInfo subPart) => this.subParts.Add(subPart);

        /// <summary>
        /// Gets the part ids (slots) of the placed parts.
        /// </summary>
        public IEnumerable<int> GetUsedSlots() => this.subParts.Select(subPart => subPart.Part.CurrentPartId);

        /// <summary>
        /// Gets whether <paramref name="other"/> is the same component: the same library item, library and footprint.
        /// </summary>
        public bool HasCorrespondingAttributes(MultiPartInfo other)
        {
            // The comparisons ignore case, so library names differing only in case still match;
            // two null values also count as equal. Each side's values come from its own first
            // part.
            return string.Equals(this.GetDesignItemId(), other.GetDesignItemId(), System.StringComparison.OrdinalIgnoreCase) &&
                   string.Equals(this.GetSourceLibraryName(), other.GetSourceLibraryName(), System.StringComparison.OrdinalIgnoreCase) &&
                   string.Equals(this.Footprint, other.Footprint, System.StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Returns the live list behind a read-only type, so parts added later show up in it.
        /// </summary>
        public IReadOnlyList<PartInfo> GetSubParts() => this.subParts;

        /// <summary>
        /// Pins are joined in part order into a new list on every call.
        /// </summary>
        public IReadOnlyList<PinInfo> GetPins() => this.subParts.SelectMany(subPart => subPart.GetPins()).ToList();

        public string Footprint => this.subParts[0].Footprint;

        public ProjectVariant ProjectVariant => this.subParts[0].ProjectVariant;

        public int ProjectVariantIndex => this.subParts[0].ProjectVariantIndex;

        /// <summary>
        /// Only the first part's parameters are returned; those of the other parts are not merged
        /// in.
        /// </summary>
        public IReadOnlyDictionary<string, ParameterInfo> GetParameters() => this.subParts[0].GetParameters();

        public ParameterInfo GetParameter(string name) => this.subParts[0].GetParameter(name);

        /// <summary>
        /// The designator location is taken from the first part, not from the one the user is
        /// looking at.
        /// </summary>
        public Point GetDesignatorLocation() => this.subParts[0].GetDesignatorLocation();

        public string GetSourceLibraryName() => this.subParts[0].GetSourceLibraryName();

        public string GetLibraryReference() => this.subParts[0].GetLibraryReference();

        public TLibIdentifierKind GetLibIdentifierKind() => this.subParts[0].GetLibIdentifierKind();

        public string GetLibraryIdentifier() => this.subParts[0].GetLibraryIdentifier();

        public string GetDesignItemId() => this.subParts[0].GetDesignItemId();

        public string GetSymbolReference() => this.subParts[0].GetSymbolReference();

        public bool GetUseLibraryName() => this.subParts[0].GetUseLibraryName();

        public bool GetUseDbTableName() => this.subParts[0].GetUseDbTableName();

        public string GetVaultGuid() => this.subParts[0].GetVaultGuid();

        public string GetItemGuid() => this.subParts[0].GetItemGuid();

        public string GetRevisionGuid() => this.subParts[0].GetRevisionGuid();

        public bool IsValidForComparison() => this.subParts[0].IsValidForComparison();

        public IEnumerable<string> GetComponentClasses() => this.subParts[0].GetComponentClasses();
    }
}
