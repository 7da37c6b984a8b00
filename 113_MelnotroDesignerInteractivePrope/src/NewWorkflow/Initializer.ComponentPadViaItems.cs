/*
 * Builds, for each kind of PCB data object, a lazy sequence of PropertyUsage entries; each entry
 * binds a view-model type to a group and can add a sub-group, a tab group, a set of document kinds
 * and hiding flags. Every method is a private iterator on the partial Initializer class. No entry
 * is built until a caller enumerates the sequence, and each new enumeration runs every builder
 * chain again. Each entry starts from PropertyUsage.Builder with a view-model type and a
 * GroupIdConstants value, adds options through With calls, and ends with Build. The pad and via
 * methods share most of their view models but place them under different groups.
 */
using System.Collections.Generic;
using Melnotro.Designer.InteractiveProperties.Common;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.Initialization;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.ViewModels;
using Melnotro.Designer.InteractiveProperties.Views.NewWorkflow.Data;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow;

internal partial class Initializer
{
    /// <summary>
    /// Yields one entry. The same ConnectionLinePropertiesViewModel entry in the Net group, with no
    /// options, also opens the pad and via sequences, so the three places describe connection lines
    /// the same way.
    /// </summary>
    private IEnumerable<PropertyUsage> GetPropertyDataItems_PcbConnectionLineDataObject()
    {
        yield return new PropertyUsage.Builder(typeof(ConnectionLinePropertiesViewModel), GroupIdConstants.Net).Build();
    }
    /// <summary>
    /// Four entries with no sub-groups, tab groups, document kinds or hiding flags.
    /// LocationViewModel sits in the Location group here, while the pad and via sequences nest it
    /// under a Location sub-group of their own main group.
    /// </summary>
    private IEnumerable<PropertyUsage> GetPropertyDataItems_PcbOleObjectDataObject()
    {
        yield return new PropertyUsage.Builder(typeof(LocationViewModel), GroupIdConstants.Location).Build();
        yield return new PropertyUsage.Builder(typeof(OleObjectPlaceHolderViewModel), GroupIdConstants.Properties).Build();
        yield return new PropertyUsage.Builder(typeof(LayerViewModel), GroupIdConstants.Properties).Build();
        yield return new PropertyUsage.Builder(typeof(OleObjectEditDataViewModel), GroupIdConstants.Properties).Build();
    }
    /// <summary>
    /// Ten entries, of which only the last three set any option beyond the type and the group.
    /// </summary>
    private IEnumerable<PropertyUsage> GetPropertyDataItems_PcbEmbeddedBoardArrayDataObject()
    {
        yield return new PropertyUsage.Builder(typeof(LocationViewModel), GroupIdConstants.Location).Build();
        yield return new PropertyUsage.Builder(typeof(DesignViewSourceDocumentViewModel), GroupIdConstants.Properties).Build();
        yield return new PropertyUsage.Builder(typeof(BoardArrayColumnViewModel), GroupIdConstants.Properties).Build();
        yield return new PropertyUsage.Builder(typeof(BoardArrayRowViewModel), GroupIdConstants.Properties).Build();
        yield return new PropertyUsage.Builder(typeof(DesignViewMirrorViewModel), GroupIdConstants.Properties).Build();
        yield return new PropertyUsage.Builder(typeof(BoardArrayLinkViewModel), GroupIdConstants.Properties).Build();
        yield return new PropertyUsage.Builder(typeof(BoardArrayOptionsViewModel), GroupIdConstants.AdditionalOptions).Build();
        // Within the Properties group this is the only entry that carries a sub-group, which sets
        // the arrange view model apart from the Properties entries above it.
        yield return new PropertyUsage.Builder(typeof(BoardArrayArrangeViewModel), GroupIdConstants.Properties)
            .WithSubGroupId(SubGroupIdConstants.EmbeddedBoardArrayArrange).Build();
        // The last two entries each take a group of their own and also set a tab group through
        // WithTabGroup; no other entry in this method does either.
        yield return new PropertyUsage.Builder(typeof(BoardArrayParametersViewModel), GroupIdConstants.EmbeddedBoardArrayParameters)
            .WithTabGroup(TabGroupIdConstants.EmbeddedBoardArrayParameters).Build();
        yield return new PropertyUsage.Builder(typeof(DesignViewLayersViewModel), GroupIdConstants.DesignViewLayers)
            .WithTabGroup(TabGroupIdConstants.EmbeddedBoardArrayLayers).Build();
    }
    /// <summary>
    /// The longest sequence here, with 27 entries. Nineteen of them add WithIsHiddenForDefaults,
    /// and in this method WithIsHiddenWhenPlacing appears only on the three location entries at the
    /// top.
    /// </summary>
    private IEnumerable<PropertyUsage> GetPropertyDataItems_PcbComponentDataObject()
    {
        // The three location view models share the Location group, the same two document kinds and
        // the same two hiding flags. Each call creates its own string array, so changing the kinds
        // for one entry leaves the others as they are.
        yield return new PropertyUsage.Builder(typeof(LocationViewModel), GroupIdConstants.Location)
            .WithDocumentKinds(new string[] { "PCB", "PCBLIB" })
            .WithIsHiddenWhenPlacing()
            .WithIsHiddenForDefaults()
            .Build();
        yield return new PropertyUsage.Builder(typeof(LocationPolarViewModel), GroupIdConstants.Location)
            .WithDocumentKinds(new string[] { "PCB", "PCBLIB" })
            .WithIsHiddenWhenPlacing()
            .WithIsHiddenForDefaults()
            .Build();
        yield return new PropertyUsage.Builder(typeof(LocationCartesianViewModel), GroupIdConstants.Location)
            .WithDocumentKinds(new string[] { "PCB", "PCBLIB" })
            .WithIsHiddenWhenPlacing()
            .WithIsHiddenForDefaults()
            .Build();
        // LayerViewModel is limited to the same two document kinds as the location entries but,
        // unlike them, sets no hiding flag.
        yield return new PropertyUsage.Builder(typeof(LayerViewModel), GroupIdConstants.Properties)
            .WithDocumentKinds(new string[] { "PCB", "PCBLIB" })
            .Build();
        // The reuse-block link entry and both text-link entries carry only the hide-for-defaults
        // flag and set no document kinds.
        yield return new PropertyUsage.Builder(typeof(ComponentReuseBlockLinkViewModel), GroupIdConstants.Properties)
            .WithIsHiddenForDefaults()
            .Build();
        yield return new PropertyUsage.Builder(typeof(ViewModels.ComponentTextLink.DesignatorLinkViewModel), GroupIdConstants.Properties)
            .WithIsHiddenForDefaults()
            .Build();
        yield return new PropertyUsage.Builder(typeof(ViewModels.ComponentTextLink.CommentLinkViewModel), GroupIdConstants.Properties)
            .WithIsHiddenForDefaults()
            .Build();
        yield return new PropertyUsage.Builder(typeof(ComponentAreaViewModel), GroupIdConstants.Properties).Build();
        // Five consecutive entries share the ComponentSource sub-group. The first two set no
        // hiding flag, and the last three add WithIsHiddenForDefaults.
        yield return new PropertyUsage.Builder(typeof(ComponentSourceDescriptionViewModel), GroupIdConstants.Properties)
            .WithSubGroupId(SubGroupIdConstants.ComponentSource)
            .Build();
        yield return new PropertyUsage.Builder(typeof(ComponentKindViewModel), GroupIdConstants.Properties)
            .WithSubGroupId(SubGroupIdConstants.ComponentSource)
            .Build();
        yield return new PropertyUsage.Builder(typeof(ComponentDesignItemIdViewModel), GroupIdConstants.Properties)
            .WithSubGroupId(SubGroupIdConstants.ComponentSource)
            .WithIsHiddenForDefaults()
            .Build();
        yield return new PropertyUsage.Builder(typeof(ComponentSourceViewModel), GroupIdConstants.Properties)
            .WithSubGroupId(SubGroupIdConstants.ComponentSource)
            .WithIsHiddenForDefaults()
            .Build();
        yield return new PropertyUsage.Builder(typeof(ComponentRevisionStateViewModel), GroupIdConstants.Properties)
            .WithSubGroupId(SubGroupIdConstants.ComponentSource)
            .WithIsHiddenForDefaults()
            .Build();
        // Height and body opacity share the ComponentBody sub-group, but only the opacity entry is
        // limited to document kinds and hidden for defaults.
        yield return new PropertyUsage.Builder(typeof(ComponentHeightViewModel), GroupIdConstants.Properties)
            .WithSubGroupId(SubGroupIdConstants.ComponentBody)
            .Build();
        yield return new PropertyUsage.Builder(typeof(Body3dOpacityViewModel), GroupIdConstants.Properties)
            .WithDocumentKinds(new string[] { "PCB", "PCBLIB" })
            .WithSubGroupId(SubGroupIdConstants.ComponentBody)
            .WithIsHiddenForDefaults()
            .Build();
        yield return new PropertyUsage.Builder(typeof(ComponentPrimitivesLockViewModel), GroupIdConstants.Properties)
            .WithSubGroupId(SubGroupIdConstants.ComponentPrimitivesLock)
            .Build();
        // The four footprint entries all sit in the Footprint group and are all hidden for
        // defaults.
        yield return new PropertyUsage.Builder(typeof(ComponentFootprintNameViewModel), GroupIdConstants.Footprint)
            .WithIsHiddenForDefaults()
            .Build();
        yield return new PropertyUsage.Builder(typeof(ComponentFootprintDesignItemIdViewModel), GroupIdConstants.Footprint)
            .WithIsHiddenForDefaults()
            .Build();
        yield return new PropertyUsage.Builder(typeof(ComponentFootprintSourceViewModel), GroupIdConstants.Footprint)
            .WithIsHiddenForDefaults()
            .Build();
        yield return new PropertyUsage.Builder(typeof(ComponentFootprintDescriptionViewModel), GroupIdConstants.Footprint)
            .WithIsHiddenForDefaults()
            .Build();
        // The two swapping entries share the ComponentSwappingOptions group and set no options at
        // all.
        yield return new PropertyUsage.Builder(typeof(ComponentEnablePinSwappingViewModel), GroupIdConstants.ComponentSwappingOptions)
            .Build();
        yield return new PropertyUsage.Builder(typeof(ComponentEnablePartSwappingViewModel), GroupIdConstants.ComponentSwappingOptions)
            .Build();
        // All four entries in the SchematicReferenceInformation group are hidden for defaults.
        yield return new PropertyUsage.Builder(typeof(ComponentUniqueIdViewModel), GroupIdConstants.SchematicReferenceInformation)
            .WithIsHiddenForDefaults()
            .Build();
        yield return new PropertyUsage.Builder(typeof(ComponentSourceDesignatorViewModel), GroupIdConstants.SchematicReferenceInformation)
            .WithIsHiddenForDefaults()
            .Build();
        yield return new PropertyUsage.Builder(typeof(ComponentHierarchicalPathViewModel), GroupIdConstants.SchematicReferenceInformation)
            .WithIsHiddenForDefaults()
            .Build();
        yield return new PropertyUsage.Builder(typeof(ComponentChannelOffsetViewModel), GroupIdConstants.SchematicReferenceInformation)
            .WithIsHiddenForDefaults()
            .Build();
        // The parameters entry combines a group of its own, a tab group of the same name and the
        // hide-for-defaults flag.
        yield return new PropertyUsage.Builder(typeof(ComponentParametersViewModel), GroupIdConstants.ComponentParameters)
            .WithTabGroup(TabGroupIdConstants.ComponentParameters)
            .WithIsHiddenForDefaults()
            .Build();
    }
    /// <summary>
    /// Kept apart from the main component sequence, so enumerating the main component method does
    /// not include this entry. It yields one entry in MainInformation with no options.
    /// </summary>
    private IEnumerable<PropertyUsage> GetPropertyDataItems_PcbComponentDataObject_ReuseBlock()
    {
        yield return new PropertyUsage.Builder(typeof(ComponentReuseBlockViewModel), GroupIdConstants.MainInformation)
            .Build();
    }
    /// <summary>
    /// Pad entries sit mostly in the Properties and PadStack groups and in several single-purpose
    /// groups. The via method repeats much of this sequence with Definition and ViaStack in their
    /// place.
    /// </summary>
    private IEnumerable<PropertyUsage> GetPropertyDataItems_PcbPadDataObject()
    {
        yield return new PropertyUsage.Builder(typeof(ConnectionLinePropertiesViewModel), GroupIdConstants.Net)
            .Build();
        // This entry and the net editor entry below are the only pad entries that set document
        // kinds. They use PCB and Pcb3DR rather than the PCB and PCBLIB pair used for components.
        yield return new PropertyUsage.Builder(typeof(ViewModels.NetInformation.NetInformationViewModel), GroupIdConstants.NetInformation)
            .WithDocumentKinds(new string[] { "PCB", "Pcb3DR" })
            .WithIsHiddenForDefaults()
            .Build();
        // Unlike the other entries in the pad and via sequences, this one comes from
        // Initialization.Helper rather than from a builder chain written here. It receives only
        // the group id: Properties for pads and Definition for vias.
        yield return Initialization.Helper.CreatePrimitiveLockedInfoPropertyData(GroupIdConstants.Properties);
        yield return new PropertyUsage.Builder(typeof(DesignatorViewModel), GroupIdConstants.Properties)
            .Build();
        yield return new PropertyUsage.Builder(typeof(LayerViewModel), GroupIdConstants.Properties)
            .Build();
        yield return new PropertyUsage.Builder(typeof(NetEditorViewModel), GroupIdConstants.Properties)
            .WithDocumentKinds(new string[] { "PCB", "Pcb3DR" })
            .WithIsHiddenForDefaults()
            .Build();
        yield return new PropertyUsage.Builder(typeof(ElectricalTypeViewModel), GroupIdConstants.Properties)
            .Build();
        yield return new PropertyUsage.Builder(typeof(PropagationDelayViewModel), GroupIdConstants.Properties)
            .Build();
        yield return new PropertyUsage.Builder(typeof(PinPackageLengthViewModel), GroupIdConstants.Properties)
            .Build();
        yield return new PropertyUsage.Builder(typeof(JumperIdViewModel), GroupIdConstants.Properties)
            .Build();
        // Template and Library share the Template sub-group, in Properties here and in Definition
        // for vias.
        yield return new PropertyUsage.Builder(typeof(TemplateViewModel), GroupIdConstants.Properties)
            .WithSubGroupId(SubGroupIdConstants.Template).Build();
        yield return new PropertyUsage.Builder(typeof(LibraryViewModel), GroupIdConstants.Properties)
            .WithSubGroupId(SubGroupIdConstants.Template).Build();
        // Location takes the same two hiding flags as the component locations but sets no document
        // kinds. It is nested under the Location sub-group of Properties instead of sitting in a
        // Location group.
        yield return new PropertyUsage.Builder(typeof(LocationViewModel), GroupIdConstants.Properties)
            .WithSubGroupId(SubGroupIdConstants.Location)
            .WithIsHiddenWhenPlacing()
            .WithIsHiddenForDefaults()
            .Build();
        // Within PadStack only the visualizer is hidden for defaults; the stack entry and the hole
        // entry, which is in the Hole sub-group, are not.
        yield return new PropertyUsage.Builder(typeof(PadViaVisualizerViewModel), GroupIdConstants.PadStack)
            .WithIsHiddenForDefaults()
            .Build();
        yield return new PropertyUsage.Builder(typeof(PadViaStackViewModel), GroupIdConstants.PadStack).Build();
        yield return new PropertyUsage.Builder(typeof(HoleViewModel), GroupIdConstants.PadStack)
            .WithSubGroupId(SubGroupIdConstants.Hole)
            .Build();
        yield return new PropertyUsage.Builder(typeof(PadFeaturesViewModel), GroupIdConstants.PadFeatures)
            .Build();
        yield return new PropertyUsage.Builder(typeof(PasteMaskViewModel), GroupIdConstants.PasteMaskExpansion)
            .Build();
        yield return new PropertyUsage.Builder(typeof(ViewModels.TestPoint.FabricationTestPointViewModel), GroupIdConstants.Testpoint)
            .Build();
        yield return new PropertyUsage.Builder(typeof(ViewModels.TestPoint.AssemblyTestPointViewModel), GroupIdConstants.Testpoint)
            .Build();
        yield return new PropertyUsage.Builder(typeof(SolderMaskViewModel), GroupIdConstants.SolderMaskExpansion)
            .Build();
    }
    /// <summary>
    /// Follows the same pattern as the pad sequence, but the general entries go to Definition and
    /// the stack entries to ViaStack. It has no designator, layer, electrical type, pin package
    /// length, jumper, pad feature or paste mask entries, and it adds drill pair and via types
    /// entries.
    /// </summary>
    private IEnumerable<PropertyUsage> GetPropertyDataItems_PcbViaDataObject()
    {
        yield return new PropertyUsage.Builder(typeof(ConnectionLinePropertiesViewModel), GroupIdConstants.Net)
            .Build();
        yield return new PropertyUsage.Builder(typeof(ViewModels.NetInformation.NetInformationViewModel), GroupIdConstants.NetInformation)
            .WithDocumentKinds(new string[] { "PCB", "Pcb3DR" })
            .WithIsHiddenForDefaults()
            .Build();
        // The same helper-built locked-info entry as for pads, placed in Definition.
        yield return Initialization.Helper.CreatePrimitiveLockedInfoPropertyData(GroupIdConstants.Definition);
        yield return new PropertyUsage.Builder(typeof(NetEditorViewModel), GroupIdConstants.Definition)
            .WithDocumentKinds(new string[] { "PCB", "Pcb3DR" })
            .WithIsHiddenForDefaults()
            .Build();
        // DrillPairViewModel appears only in the via sequence.
        yield return new PropertyUsage.Builder(typeof(DrillPairViewModel), GroupIdConstants.Definition)
            .Build();
        yield return new PropertyUsage.Builder(typeof(PropagationDelayViewModel), GroupIdConstants.Definition)
            .Build();
        yield return new PropertyUsage.Builder(typeof(TemplateViewModel), GroupIdConstants.Definition)
            .WithSubGroupId(SubGroupIdConstants.Template).Build();
        yield return new PropertyUsage.Builder(typeof(LibraryViewModel), GroupIdConstants.Definition)
            .WithSubGroupId(SubGroupIdConstants.Template).Build();
        // Carries the same flags as the pad location entry, under the Location sub-group of
        // Definition.
        yield return new PropertyUsage.Builder(typeof(LocationViewModel), GroupIdConstants.Definition)
            .WithSubGroupId(SubGroupIdConstants.Location)
            .WithIsHiddenWhenPlacing()
            .WithIsHiddenForDefaults()
            .Build();
        // The visualizer, stack and hole entries repeat the pad's arrangement with ViaStack as
        // their group, and again only the visualizer is hidden for defaults.
        yield return new PropertyUsage.Builder(typeof(PadViaVisualizerViewModel), GroupIdConstants.ViaStack)
            .WithIsHiddenForDefaults()
            .Build();
        yield return new PropertyUsage.Builder(typeof(PadViaStackViewModel), GroupIdConstants.ViaStack).Build();
        yield return new PropertyUsage.Builder(typeof(HoleViewModel), GroupIdConstants.ViaStack)
            .WithSubGroupId(SubGroupIdConstants.Hole)
            .Build();
        yield return new PropertyUsage.Builder(typeof(ViewModels.TestPoint.FabricationTestPointViewModel), GroupIdConstants.Testpoint)
            .Build();
        yield return new PropertyUsage.Builder(typeof(ViewModels.TestPoint.AssemblyTestPointViewModel), GroupIdConstants.Testpoint)
            .Build();
        yield return new PropertyUsage.Builder(typeof(SolderMaskViewModel), GroupIdConstants.SolderMaskExpansion)
            .Build();
        // The last entry sits alone in the ViaTypesAndFeatures group and sets no options.
        yield return new PropertyUsage.Builder(typeof(ViaTypesAndFeaturesViewModel), GroupIdConstants.ViaTypesAndFeatures)
            .Build();
    }
}
