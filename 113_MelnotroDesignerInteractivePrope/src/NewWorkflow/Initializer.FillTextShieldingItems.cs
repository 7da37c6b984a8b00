/*
 * Declares, for each kind of design object named in the method names, the ordered list of property
 * panels it shows. Each method is a C# iterator that yields one PropertyUsage per view model type,
 * so nothing is built until a caller enumerates it, and every enumeration builds fresh entries.
 * Most entries go through PropertyUsage.Builder: the view model type and a group id are required,
 * and optional calls add document-kind filters, hide flags or a subgroup before Build. The methods
 * share no state and can be called in any order. Callers see the entries in the order they are
 * yielded.
 */
using System.Collections.Generic;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.Initialization;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.ViewModels;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.ViewModels.NetInformation;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.ViewModels.OutlineVertices;
using Melnotro.Designer.InteractiveProperties.Views.NewWorkflow.Data;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow;

internal partial class Initializer
{
    /// <summary>
    /// Yields 11 entries in this order: net information, location, the locked-state entry, then
    /// eight more. Only the two net-related entries carry a document-kind filter.
    /// </summary>
    IEnumerable<PropertyUsage> GetPropertyDataItems_PcbFillDataObject()
    {
        // The net information entry is limited to the "PCB" and "Pcb3DR" document kinds and is
        // also flagged hidden for defaults. Entries with no WithDocumentKinds call carry no such
        // filter.
        yield return new PropertyUsage.Builder(typeof(NetInformationViewModel), GroupIdConstants.NetInformation)
            .WithDocumentKinds(new[] { "PCB", "Pcb3DR" })
            .WithIsHiddenForDefaults()
            .Build();

        // Location gets its own group and is flagged hidden both while placing and for defaults,
        // the same pair of flags it gets in every method here.
        yield return new PropertyUsage.Builder(typeof(LocationViewModel), GroupIdConstants.Location)
            .WithIsHiddenWhenPlacing()
            .WithIsHiddenForDefaults()
            .Build();

        // The locked-state entry comes from a shared helper rather than a Builder, and is filed
        // under the Properties group passed in. The rectangle tool method uses the same call.
        yield return Initialization.Helper.CreatePrimitiveLockedInfoPropertyData(GroupIdConstants.Properties);

        yield return new PropertyUsage.Builder(typeof(SharedGroupViewModel), GroupIdConstants.Properties)
            .Build();

        // Uses the same two document kinds and the same hidden-for-defaults flag as the net
        // information entry above, so both net-related entries are filtered alike.
        yield return new PropertyUsage.Builder(typeof(NetEditorViewModel), GroupIdConstants.Properties)
            .WithDocumentKinds(new[] { "PCB", "Pcb3DR" })
            .WithIsHiddenForDefaults()
            .Build();

        yield return new PropertyUsage.Builder(typeof(LayerViewModel), GroupIdConstants.Properties)
            .Build();

        yield return new PropertyUsage.Builder(typeof(AreaViewModel), GroupIdConstants.Properties)
            .WithIsHiddenForDefaults()
            .Build();

        // Track length and track width share the FillLength subgroup inside Properties, so they
        // are grouped under one subgroup id. The keepout method repeats this pair with the same
        // flags.
        yield return new PropertyUsage.Builder(typeof(TrackLengthViewModel), GroupIdConstants.Properties)
            .WithIsHiddenForDefaults()
            .WithSubGroupId(SubGroupIdConstants.FillLength)
            .Build();

        yield return new PropertyUsage.Builder(typeof(TrackWidthViewModel), GroupIdConstants.Properties)
            .WithIsHiddenForDefaults()
            .WithSubGroupId(SubGroupIdConstants.FillLength)
            .Build();

        // Paste mask and solder mask each get their own expansion group rather than going under
        // Properties.
        yield return new PropertyUsage.Builder(typeof(PasteMaskViewModel), GroupIdConstants.PasteMaskExpansion)
            .Build();

        yield return new PropertyUsage.Builder(typeof(SolderMaskViewModel), GroupIdConstants.SolderMaskExpansion)
            .Build();
    }

    /// <summary>
    /// Yields 5 entries. It has no net, locked-state or shared-group entries, and it uses a
    /// restricted-layer view model instead of the plain layer one. It ends with a keepout
    /// restrictions group.
    /// </summary>
    IEnumerable<PropertyUsage> GetPropertyDataItems_PcbKeepoutFillDataObject()
    {
        yield return new PropertyUsage.Builder(typeof(LocationViewModel), GroupIdConstants.Location)
            .WithIsHiddenWhenPlacing()
            .WithIsHiddenForDefaults()
            .Build();

        yield return new PropertyUsage.Builder(typeof(RestrictedLayerViewModel), GroupIdConstants.Properties)
            .Build();

        yield return new PropertyUsage.Builder(typeof(TrackLengthViewModel), GroupIdConstants.Properties)
            .WithIsHiddenForDefaults()
            .WithSubGroupId(SubGroupIdConstants.FillLength)
            .Build();

        yield return new PropertyUsage.Builder(typeof(TrackWidthViewModel), GroupIdConstants.Properties)
            .WithIsHiddenForDefaults()
            .WithSubGroupId(SubGroupIdConstants.FillLength)
            .Build();

        yield return new PropertyUsage.Builder(typeof(KeepoutRestrictionsViewModel), GroupIdConstants.KeepoutRestriction)
            .Build();
    }

    /// <summary>
    /// Yields 9 entries. Location comes first and the locked-state and shared-group entries follow,
    /// as in the fill method. After that every rectangle-specific entry goes into Properties with
    /// no flags or subgroups.
    /// </summary>
    IEnumerable<PropertyUsage> GetPropertyDataItems_PcbRectangleToolDataObject()
    {
        yield return new PropertyUsage.Builder(typeof(LocationViewModel), GroupIdConstants.Location)
            .WithIsHiddenWhenPlacing()
            .WithIsHiddenForDefaults()
            .Build();

        yield return Initialization.Helper.CreatePrimitiveLockedInfoPropertyData(GroupIdConstants.Properties);

        yield return new PropertyUsage.Builder(typeof(SharedGroupViewModel), GroupIdConstants.Properties)
            .Build();

        yield return new PropertyUsage.Builder(typeof(RectangleCornerModeViewModel), GroupIdConstants.Properties)
            .Build();

        yield return new PropertyUsage.Builder(typeof(RectangleTrackWidthViewModel), GroupIdConstants.Properties)
            .Build();

        yield return new PropertyUsage.Builder(typeof(RectangleChamferFilletSizeViewModel),
                GroupIdConstants.Properties)
            .Build();

        yield return new PropertyUsage.Builder(typeof(LayerViewModel), GroupIdConstants.Properties)
            .Build();

        yield return new PropertyUsage.Builder(typeof(PropagationDelayViewModel), GroupIdConstants.Properties)
            .Build();

        yield return new PropertyUsage.Builder(typeof(RectangleSizeViewModel), GroupIdConstants.Properties)
            .Build();
    }

    /// <summary>
    /// Yields 3 entries. Unlike the other methods, location is filed under the Properties group
    /// instead of the Location group, though it keeps the same two hide flags. The outline vertices
    /// entry gets its own group and the same hide flags.
    /// </summary>
    IEnumerable<PropertyUsage> GetPropertyDataItems_PcbRoomDataObject()
    {
        yield return new PropertyUsage.Builder(typeof(DesignatorViewModel), GroupIdConstants.Properties)
            .Build();

        yield return new PropertyUsage.Builder(typeof(LocationViewModel), GroupIdConstants.Properties)
            .WithIsHiddenWhenPlacing()
            .WithIsHiddenForDefaults()
            .Build();

        yield return new PropertyUsage.Builder(typeof(OutlineVerticesViewModel), GroupIdConstants.OutlineVertices)
            .WithIsHiddenWhenPlacing()
            .WithIsHiddenForDefaults()
            .Build();
    }

    /// <summary>
    /// Yields 13 entries. Apart from location, none has a hide flag or document-kind filter. Text
    /// width and height share the TextSize subgroup, and the border mode entry sits alone in the
    /// TextBorderMode subgroup.
    /// </summary>
    IEnumerable<PropertyUsage> GetPropertyDataItems_TextDataObject()
    {
        yield return new PropertyUsage.Builder(typeof(LocationViewModel), GroupIdConstants.Location)
            .WithIsHiddenWhenPlacing()
            .WithIsHiddenForDefaults()
            .Build();

        yield return new PropertyUsage.Builder(typeof(TextTypeViewModel), GroupIdConstants.Properties)
            .Build();

        yield return new PropertyUsage.Builder(typeof(LayerViewModel), GroupIdConstants.Properties)
            .Build();

        yield return new PropertyUsage.Builder(typeof(TextMirrorViewModel), GroupIdConstants.Properties)
            .Build();

        yield return new PropertyUsage.Builder(typeof(TextFontHeightViewModel), GroupIdConstants.Properties)
            .Build();

        yield return new PropertyUsage.Builder(typeof(TextFontTypeViewModel), GroupIdConstants.Properties)
            .Build();

        // Width and height are both given the TextSize subgroup, which pairs them under one
        // subgroup id. The designator and comment methods do the same.
        yield return new PropertyUsage.Builder(typeof(TextWidthViewModel), GroupIdConstants.Properties)
            .WithSubGroup(SubGroupIdConstants.TextSize)
            .Build();

        yield return new PropertyUsage.Builder(typeof(TextHeightViewModel), GroupIdConstants.Properties)
            .WithSubGroup(SubGroupIdConstants.TextSize)
            .Build();

        // The QR mode, symbology mode, render mode and QR size mode entries appear only in this
        // text method, not in the designator or comment lists.
        yield return new PropertyUsage.Builder(typeof(TextQrModeViewModel), GroupIdConstants.Properties)
            .Build();

        yield return new PropertyUsage.Builder(typeof(TextSymbologyModeViewModel), GroupIdConstants.Properties)
            .Build();

        yield return new PropertyUsage.Builder(typeof(TextRenderModeViewModel), GroupIdConstants.Properties)
            .Build();

        yield return new PropertyUsage.Builder(typeof(TextQrSizeModeViewModel), GroupIdConstants.Properties)
            .Build();

        yield return new PropertyUsage.Builder(typeof(TextBorderModeViewModel), GroupIdConstants.Properties)
            .WithSubGroup(SubGroupIdConstants.TextBorderMode)
            .Build();
    }

    /// <summary>
    /// Yields 12 entries. It shares the text method's core entries but drops the QR, symbology and
    /// render entries. It adds navigate-to-component, parameter name and auto-position entries.
    /// </summary>
    IEnumerable<PropertyUsage> GetPropertyDataItems_DesignatorDataObject()
    {
        yield return new PropertyUsage.Builder(typeof(LocationViewModel), GroupIdConstants.Location)
            .WithIsHiddenWhenPlacing()
            .WithIsHiddenForDefaults()
            .Build();

        // Navigate-to-component is the only entry in this list besides location that is flagged
        // hidden for defaults.
        yield return new PropertyUsage.Builder(typeof(TextParameterNavigateToComponentViewModel),
                GroupIdConstants.Properties)
            .WithIsHiddenForDefaults()
            .Build();

        yield return new PropertyUsage.Builder(typeof(TextParameterNameViewModel), GroupIdConstants.Properties)
            .Build();

        yield return new PropertyUsage.Builder(typeof(TextTypeViewModel), GroupIdConstants.Properties)
            .Build();

        yield return new PropertyUsage.Builder(typeof(LayerViewModel), GroupIdConstants.Properties)
            .Build();

        yield return new PropertyUsage.Builder(typeof(TextMirrorViewModel), GroupIdConstants.Properties)
            .Build();

        yield return new PropertyUsage.Builder(typeof(TextParameterAutoPositionViewModel),
                GroupIdConstants.Properties)
            .Build();

        yield return new PropertyUsage.Builder(typeof(TextFontHeightViewModel), GroupIdConstants.Properties)
            .Build();

        yield return new PropertyUsage.Builder(typeof(TextFontTypeViewModel), GroupIdConstants.Properties)
            .Build();

        yield return new PropertyUsage.Builder(typeof(TextWidthViewModel), GroupIdConstants.Properties)
            .WithSubGroup(SubGroupIdConstants.TextSize)
            .Build();

        yield return new PropertyUsage.Builder(typeof(TextHeightViewModel), GroupIdConstants.Properties)
            .WithSubGroup(SubGroupIdConstants.TextSize)
            .Build();

        yield return new PropertyUsage.Builder(typeof(TextBorderModeViewModel), GroupIdConstants.Properties)
            .WithSubGroup(SubGroupIdConstants.TextBorderMode)
            .Build();
    }

    /// <summary>
    /// Yields the same 12 view model types, in the same order, with the same groups, flags and
    /// subgroups as the designator method. A change to one list does not carry over to the other,
    /// so both must be edited together if they are meant to stay the same.
    /// </summary>
    IEnumerable<PropertyUsage> GetPropertyDataItems_CommentDataObject()
    {
        yield return new PropertyUsage.Builder(typeof(LocationViewModel), GroupIdConstants.Location)
            .WithIsHiddenWhenPlacing()
            .WithIsHiddenForDefaults()
            .Build();

        yield return new PropertyUsage.Builder(typeof(TextParameterNavigateToComponentViewModel),
                GroupIdConstants.Properties)
            .WithIsHiddenForDefaults()
            .Build();

        yield return new PropertyUsage.Builder(typeof(TextParameterNameViewModel), GroupIdConstants.Properties)
            .Build();

        yield return new PropertyUsage.Builder(typeof(TextTypeViewModel), GroupIdConstants.Properties)
            .Build();

        yield return new PropertyUsage.Builder(typeof(LayerViewModel), GroupIdConstants.Properties)
            .Build();

        yield return new PropertyUsage.Builder(typeof(TextMirrorViewModel), GroupIdConstants.Properties)
            .Build();

        yield return new PropertyUsage.Builder(typeof(TextParameterAutoPositionViewModel),
                GroupIdConstants.Properties)
            .Build();

        yield return new PropertyUsage.Builder(typeof(TextFontHeightViewModel), GroupIdConstants.Properties)
            .Build();

        yield return new PropertyUsage.Builder(typeof(TextFontTypeViewModel), GroupIdConstants.Properties)
            .Build();

        yield return new PropertyUsage.Builder(typeof(TextWidthViewModel), GroupIdConstants.Properties)
            .WithSubGroup(SubGroupIdConstants.TextSize)
            .Build();

        yield return new PropertyUsage.Builder(typeof(TextHeightViewModel), GroupIdConstants.Properties)
            .WithSubGroup(SubGroupIdConstants.TextSize)
            .Build();

        yield return new PropertyUsage.Builder(typeof(TextBorderModeViewModel), GroupIdConstants.Properties)
            .WithSubGroup(SubGroupIdConstants.TextBorderMode)
            .Build();
    }

    /// <summary>
    /// Yields 9 entries spread over several groups: shielding parameters, via template, Properties,
    /// hole information, size and shape, and solder mask expansion.
    /// </summary>
    IEnumerable<PropertyUsage> GetPropertyDataItems_PcbViaShieldingDataObject()
    {
        // This net editor entry is limited to the "PCB" document kind alone, unlike the fill
        // method's net editor, which also allows "Pcb3DR". It has no hidden-for-defaults flag.
        yield return new PropertyUsage.Builder(typeof(NetEditorViewModel), GroupIdConstants.ShieldingParameters)
            .WithDocumentKinds(new[] { "PCB" })
            .Build();

        yield return new PropertyUsage.Builder(typeof(ShieldingParametersViewModel), GroupIdConstants.ShieldingParameters)
            .Build();

        // Template and library entries both go in the ViaTemplate group, one after the other.
        yield return new PropertyUsage.Builder(typeof(TemplateViewModel), GroupIdConstants.ViaTemplate)
            .Build();

        yield return new PropertyUsage.Builder(typeof(LibraryViewModel), GroupIdConstants.ViaTemplate)
            .Build();

        // The via-net entry goes in Properties here. The via fencing shielding method puts the
        // same view model type in ViaDefinition.
        yield return new PropertyUsage.Builder(typeof(ShieldingTemplateViaNetViewModel), GroupIdConstants.Properties)
            .Build();

        yield return new PropertyUsage.Builder(typeof(DrillPairViewModel), GroupIdConstants.Properties)
            .Build();

        yield return new PropertyUsage.Builder(typeof(HoleViewModel), GroupIdConstants.HoleInformation)
            .Build();

        yield return new PropertyUsage.Builder(typeof(PadViaStackViewModel), GroupIdConstants.SizeAndShape)
            .Build();

        yield return new PropertyUsage.Builder(typeof(SolderMaskViewModel), GroupIdConstants.SolderMaskExpansion)
            .Build();
    }

    /// <summary>
    /// Yields 8 entries. It reuses view model types from the via shielding method but regroups
    /// them: via-net, layer pairs, template and library go in ViaDefinition, and the pad stack and
    /// hole entries go in ViaStack.
    /// </summary>
    IEnumerable<PropertyUsage> GetPropertyDataItems_PcbViaFencing_Shielding()
    {
        // The parameters entry uses a fencing-specific view model, but it is placed in the same
        // ShieldingParameters group id as the via shielding method's parameters.
        yield return new PropertyUsage.Builder(typeof(ViaFencingShieldingParametersViewModel),
                GroupIdConstants.ShieldingParameters)
            .Build();

        yield return new PropertyUsage.Builder(typeof(ShieldingTemplateViaNetViewModel), GroupIdConstants.ViaDefinition)
            .Build();

        yield return new PropertyUsage.Builder(typeof(ViaFencingTemplateLayerPairsViewModel),
                GroupIdConstants.ViaDefinition)
            .Build();

        yield return new PropertyUsage.Builder(typeof(TemplateViewModel), GroupIdConstants.ViaDefinition)
            .Build();

        yield return new PropertyUsage.Builder(typeof(LibraryViewModel), GroupIdConstants.ViaDefinition)
            .Build();

        yield return new PropertyUsage.Builder(typeof(PadViaStackViewModel), GroupIdConstants.ViaStack)
            .Build();

        // Hole data is placed in ViaStack with the HoleDataSubGroup subgroup, so it is grouped
        // below the pad stack entry rather than in its own group. The stitching method does the
        // same.
        yield return new PropertyUsage.Builder(typeof(HoleViewModel), GroupIdConstants.ViaStack)
            .WithSubGroup(SubGroupIdConstants.HoleDataSubGroup)
            .Build();

        yield return new PropertyUsage.Builder(typeof(SolderMaskViewModel), GroupIdConstants.SolderMaskExpansion)
            .Build();
    }

    /// <summary>
    /// Yields 9 entries. It follows the fencing shielding layout but starts with a stitching
    /// parameters group. The via definition uses a net editor and drill pair instead of the via-net
    /// and layer-pairs entries. A final entry adds a same-net clearance group.
    /// </summary>
    IEnumerable<PropertyUsage> GetPropertyDataItems_PcbViaFencing_Stitching()
    {
        yield return new PropertyUsage.Builder(typeof(ViaFencingStitchingParametersViewModel),
                GroupIdConstants.StitchingParameters)
            .Build();

        // This net editor entry has no WithDocumentKinds call, so it carries no document-kind
        // filter, unlike the net editor entries in the fill and via shielding methods.
        yield return new PropertyUsage.Builder(typeof(NetEditorViewModel), GroupIdConstants.ViaDefinition)
            .Build();

        yield return new PropertyUsage.Builder(typeof(DrillPairViewModel), GroupIdConstants.ViaDefinition)
            .Build();

        yield return new PropertyUsage.Builder(typeof(TemplateViewModel), GroupIdConstants.ViaDefinition)
            .Build();

        yield return new PropertyUsage.Builder(typeof(LibraryViewModel), GroupIdConstants.ViaDefinition)
            .Build();

        yield return new PropertyUsage.Builder(typeof(PadViaStackViewModel), GroupIdConstants.ViaStack)
            .Build();

        yield return new PropertyUsage.Builder(typeof(HoleViewModel), GroupIdConstants.ViaStack)
            .WithSubGroup(SubGroupIdConstants.HoleDataSubGroup)
            .Build();

        yield return new PropertyUsage.Builder(typeof(SolderMaskViewModel), GroupIdConstants.SolderMaskExpansion)
            .Build();

        // The stitching rule entry is yielded last and is the only one here in the
        // ViaFencingSameNetClearance group, after the solder mask expansion entry.
        yield return new PropertyUsage.Builder(typeof(ViaFencingStitchingRuleViewModel),
                GroupIdConstants.ViaFencingSameNetClearance)
            .Build();
    }
}
