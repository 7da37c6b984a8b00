using System;
using System.Collections.Generic;
using Melnotro.Sch.Interfaces.Compilation.DDM;
using Melnotro.Sch.Layer2Base.Design;
using Melnotro.Sch.SignalCreator.Model;
using Melnotro.Sch.SignalCreator.Project;
using RT_Workspace;

namespace Melnotro.Sch.Compilation.Adapters
{
    /// <summary>
    /// A compiled component: all parts (sub-parts) of one multi-part component instance under one
    /// designator, with the pins of all of them (those a sub-part leaves out included).
    /// </summary>
    public class ComponentAdapter : PartAdapter, IDDMComponent
    {
        private readonly Func<IPartInfo, string> topSchematicNameProvider;

        public ComponentAdapter(Layer3Id id, IPartInfo partInfo, Func<Layer2Id, HierarchyPath, DocumentAdapter> ownerDocumentProvider,
            List<NetItemPinAdapter> pins, List<PartAdapter> subParts, string sourceUniqueId, Func<IPartInfo, string> topSchematicNameProvider,
            DocumentBaseAdapter ownerDocument)
            : base(id, partInfo, ownerDocumentProvider, pins)
        {
            SubParts = subParts;
            SourceUniqueId = sourceUniqueId;
            this.topSchematicNameProvider = topSchematicNameProvider;
            OwnerDocumentAdapter = ownerDocument;
        }

        protected ComponentAdapter(Layer3Id id, ComponentAdapter component)
            : base(id, component)
        {
            SubParts = component.SubParts;
            SourceUniqueId = component.SourceUniqueId;
            topSchematicNameProvider = component.topSchematicNameProvider;
            OwnerDocumentAdapter = component.OwnerDocumentAdapter;
        }

        /// <summary>The parts of the component, in their compiled order.</summary>
        public List<PartAdapter> SubParts { get; }

        /// <summary>The unique id of the project-wide component a sheet instance's copy was made from (empty for that component itself).</summary>
        public string SourceUniqueId { get; }

        /// <summary>The document the component was collected for.</summary>
        public DocumentBaseAdapter OwnerDocumentAdapter { get; }

        /// <summary>The name of the top sheet of the hierarchy the component is placed in.</summary>
        public string GetTopSchematicName() => topSchematicNameProvider?.Invoke(PartInfo);

        public override string DM_LongDescriptorString() => "Component " + DM_FullLogicalDesignatorForDisplay();

        /// <summary>The hierarchy path of the sheet instance the component lies on (empty on a logical sheet).</summary>
        public string DM_PhysicalPath() => (OwnerDocument as DocumentPhysicalAdapter)?.DM_PhysicalInstancePath() ?? string.Empty;

        /// <summary>Brings the sheet that holds the component to the front.</summary>
        public void DM_DoCrossProbe()
        {
            OwnerDocument?.DM_OpenAndFocusDocument();
        }

        public int DM_SubPartCount() => SubParts.Count;

        public IPart DM_SubParts(int index) => SubParts[index];
    }
}
