using System;

using Melnotro.Sch.Layer2Base.Design;
using Melnotro.Sch.SignalCreator.Model;
using Melnotro.Sch.SignalCreator.Project;

using RT_Workspace;

namespace Melnotro.Sch.Compilation.Adapters
{
    /// <summary>
    /// A part adapter for an alternate part, with no extra owner argument passed to the base.
    /// </summary>
    public class AlternatePartAdapter : PartAdapter
    {
        public new AlternatePartInfo PartInfo => base.PartInfo as AlternatePartInfo;

        public AlternatePartAdapter(Layer3Id id, AlternatePartInfo partInfo, Func<Layer2Id, HierarchyPath, DocumentAdapter> ownerDocumentProvider)
            : base(id, partInfo, ownerDocumentProvider, null)
        {
        }

        /// <summary>
        /// The handle joins the original part info id and the alternate part info id with a backslash.
        /// </summary>
        public override string DM_SchHandle() => $@"{PartInfo.OriginalPartInfo.UniqueId}\{PartInfo.UniqueId}";

        public override string DM_VariationUniqueID() => PartInfo.Variation.UniqueId;
    }
}
