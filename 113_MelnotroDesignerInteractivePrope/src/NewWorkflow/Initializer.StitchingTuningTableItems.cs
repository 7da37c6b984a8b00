/*
 * Supplies, for each kind of PCB data object handled here (via stitching, net, accordion, auto
 * tuning, face filling, length tuning, 3D body, drill table, layer stack table, reuse block, bend
 * and baseline dimension), the list of property entries to attach to it. Each method is an
 * iterator that yields PropertyUsage objects made by the same builder chain: the builder takes a
 * view model type and a group id, optional calls add document kinds, a sub group or hiding while
 * placing, and Build() finishes the entry. The methods read no fields and share no state. A
 * consumer gets the entries in the order of the yield statements.
 */
using Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.Initialization;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.ViewModels;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.ViewModels.ReuseBlock;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.ViewModels.Body3dModelTypes;
using Melnotro.Designer.InteractiveProperties.Views.NewWorkflow.Data;
using System.Diagnostics.CodeAnalysis;
using System.Collections.Generic;



using Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.ViewModels.NetInformation;
using System.Windows;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow;

internal partial class Initializer
{

    /// <summary>
    /// Yields eight entries for a via stitching object. TemplateViewModel and LibraryViewModel both
    /// go into the ViaTemplate group. NetEditorViewModel is the only entry here given a
    /// document-kind list.
    /// </summary>
    private IEnumerable<PropertyUsage> GetPropertyDataItems_PcbViaStitchingDataObject()
    {
        // Entries are built lazily, so each new enumeration runs these builder chains again and
        // creates new PropertyUsage objects. A chain that stopped before Build() would not compile
        // here, because yield return needs a PropertyUsage.
        yield return new PropertyUsage.Builder(typeof(StitchingParametersViewModel), GroupIdConstants.StitchingParameters)
            .Build();

        yield return new PropertyUsage.Builder(typeof(TemplateViewModel), GroupIdConstants.ViaTemplate)
            .Build();

        yield return new PropertyUsage.Builder(typeof(LibraryViewModel), GroupIdConstants.ViaTemplate)
            .Build();

        // The one-element array limits this entry to the "PCB" kind. Entries without
        // WithDocumentKinds leave that setting to whatever the builder holds by default.
        yield return new PropertyUsage.Builder(typeof(NetEditorViewModel), GroupIdConstants.Properties)
            .WithDocumentKinds(new[] { "PCB" })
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
    /// A net object gets exactly one entry, in the NetProperties group.
    /// </summary>
    private IEnumerable<PropertyUsage> GetPropertyDataItems_NetDataObject()
    {
        yield return new PropertyUsage.Builder(typeof(NetPropertiesViewModel), GroupIdConstants.NetProperties)
            .Build();
    }

    /// <summary>
    /// Accordion entries use two kind lists: net and diff pair information accept both "PCB" and
    /// "Pcb3DR", the target accepts only "PCB", and layer and preview set no list.
    /// </summary>
    private IEnumerable<PropertyUsage> GetPropertyDataItems_PcbAccordionDataObject()
    {
        yield return new PropertyUsage.Builder(typeof(NetInformationViewModel), GroupIdConstants.NetInformation)
            .WithDocumentKinds(new[] { "PCB", "Pcb3DR" })
            .Build();

        yield return new PropertyUsage.Builder(typeof(DiffPairInformationViewModel), GroupIdConstants.DiffPairInformation)
            .WithDocumentKinds(new[] { "PCB", "Pcb3DR" })
            .Build();

        yield return new PropertyUsage.Builder(typeof(LayerViewModel), GroupIdConstants.Properties)
            .Build();

        yield return new PropertyUsage.Builder(typeof(AccordionTargetViewModel2), GroupIdConstants.AccordionTarget)
            .WithDocumentKinds(new[] { "PCB" })
            .Build();

        yield return new PropertyUsage.Builder(typeof(AccordionPreviewViewModel), GroupIdConstants.AccordionPreview)
            .Build();
    }

    /// <summary>
    /// Reuses AccordionPreviewViewModel, but under the TuningGoal group rather than
    /// AccordionPreview, so the group belongs to the entry and not to the view model type.
    /// </summary>
    private IEnumerable<PropertyUsage> GetPropertyDataItems_PcbAccordionAutoTuningDataObject()
    {
        yield return new PropertyUsage.Builder(typeof(AccordionPreviewViewModel), GroupIdConstants.TuningGoal)
            .Build();
    }

    /// <summary>
    /// Face filling yields only the accordion preview, in the same group the accordion object uses.
    /// </summary>
    private IEnumerable<PropertyUsage> GetPropertyDataItems_PcbFaceFillingDataObject()
    {
        yield return new PropertyUsage.Builder(typeof(AccordionPreviewViewModel), GroupIdConstants.AccordionPreview)
            .Build();
    }

    /// <summary>
    /// Mirrors the accordion layout but with the interactive net and diff pair view models. Every
    /// entry but the preview is limited to "PCB" alone, without the "Pcb3DR" kind the accordion
    /// object also allows.
    /// </summary>
    private IEnumerable<PropertyUsage> GetPropertyDataItems_PcbLengthTuningInteractiveProcessDataObject()
    {
        yield return new PropertyUsage.Builder(typeof(NetInformationInteractiveViewModel), GroupIdConstants.NetInformation)
            .WithDocumentKinds(new[] { "PCB" })
            .Build();

        yield return new PropertyUsage.Builder(typeof(DiffPairInformationInteractiveViewModel), GroupIdConstants.DiffPairInformation)
            .WithDocumentKinds(new[] { "PCB" })
            .Build();

        yield return new PropertyUsage.Builder(typeof(AccordionTargetViewModel2), GroupIdConstants.AccordionTarget)
            .WithDocumentKinds(new[] { "PCB" })
            .Build();

        yield return new PropertyUsage.Builder(typeof(AccordionPreviewViewModel), GroupIdConstants.AccordionPreview)
            .Build();
    }

    /// <summary>
    /// A 3D body yields nine entries: location, locked info, six more in Properties (one with a sub
    /// group), snap points and two display entries.
    /// </summary>
    private IEnumerable<PropertyUsage> GetPropertyDataItems_Pcb3dBodyDataObject()
    {
        // WithIsHiddenWhenPlacing marks this location entry. The drill table and layer stack table
        // locations use the same call, while the bend and dimension locations do not.
        yield return new PropertyUsage.Builder(typeof(LocationViewModel), GroupIdConstants.Location)
            .WithIsHiddenWhenPlacing()
            .Build();
        // This entry comes from a shared helper instead of a builder chain; the only thing given
        // to it is the Properties group id. Its place in the sequence, between location and
        // identifier, comes from the order of the yields.
        yield return Initialization.Helper.CreatePrimitiveLockedInfoPropertyData(GroupIdConstants.Properties);
        yield return new PropertyUsage.Builder(typeof(Body3dIdentifierViewModel), GroupIdConstants.Properties)
            .Build();
        yield return new PropertyUsage.Builder(typeof(BoardSideViewModel), GroupIdConstants.Properties)
            .Build();
        yield return new PropertyUsage.Builder(typeof(LayerViewModel), GroupIdConstants.Properties)
            .Build();
        // Only the model types entry gets a sub group id inside Properties; the identifier, board
        // side and layer entries before it have none.
        yield return new PropertyUsage.Builder(typeof(Body3dModelTypesViewModel), GroupIdConstants.Properties)
            .WithSubGroupId(SubGroupIdConstants.Body3dModelTypes)
            .Build();
        yield return new PropertyUsage.Builder(typeof(Body3dSnapPointsViewModel), GroupIdConstants.SnapPoints)
            .Build();
        // Colour and opacity are two separate entries sharing the Display group.
        yield return new PropertyUsage.Builder(typeof(Body3dColorInfoViewModel), GroupIdConstants.Display)
            .Build();
        yield return new PropertyUsage.Builder(typeof(Body3dOpacityViewModel), GroupIdConstants.Display)
            .Build();
    }

    /// <summary>
    /// The drill table starts with an Actions entry, then location, then a Properties group split
    /// into TextHeight and Footer sub groups, and ends with the units, precision and columns
    /// groups.
    /// </summary>
    private IEnumerable<PropertyUsage> GetPropertyDataItems_PcbDrillTableDataObject()
    {
        yield return new PropertyUsage.Builder(typeof(DrillTableActionsViewModel), GroupIdConstants.Actions)
            .Build();
        yield return new PropertyUsage.Builder(typeof(LocationViewModel), GroupIdConstants.Location)
            .WithIsHiddenWhenPlacing()
            .Build();
        yield return new PropertyUsage.Builder(typeof(DrillTableLayersPairsViewModel), GroupIdConstants.Properties)
            .Build();
        // Font height and font type share the TextHeight sub group, so they sit under one sub
        // heading inside Properties.
        yield return new PropertyUsage.Builder(typeof(TextFontHeightViewModel), GroupIdConstants.Properties)
            .WithSubGroupId(SubGroupIdConstants.TextHeight)
            .Build();
        yield return new PropertyUsage.Builder(typeof(TextFontTypeViewModel), GroupIdConstants.Properties)
            .WithSubGroupId(SubGroupIdConstants.TextHeight)
            .Build();
        // Footer, alignment, line width and symbols all carry the Footer sub group id.
        yield return new PropertyUsage.Builder(typeof(DrillTableFooterViewModel), GroupIdConstants.Properties)
            .WithSubGroupId(SubGroupIdConstants.Footer)
            .Build();
        yield return new PropertyUsage.Builder(typeof(TableAlignmentViewModel), GroupIdConstants.Properties)
            .WithSubGroupId(SubGroupIdConstants.Footer)
            .Build();
        yield return new PropertyUsage.Builder(typeof(TableLineWidthViewModel), GroupIdConstants.Properties)
            .WithSubGroupId(SubGroupIdConstants.Footer)
            .Build();
        yield return new PropertyUsage.Builder(typeof(DrillTableSymbolsViewModel), GroupIdConstants.Properties)
            .WithSubGroupId(SubGroupIdConstants.Footer)
            .Build();
        // Plain units and dual units are two entries in the same Units group.
        yield return new PropertyUsage.Builder(typeof(UnitsViewModel), GroupIdConstants.Units)
            .Build();
        yield return new PropertyUsage.Builder(typeof(DrillTableDualUnitsViewModel), GroupIdConstants.Units)
            .Build();
        yield return new PropertyUsage.Builder(typeof(DrillTablePrecisionViewModel), GroupIdConstants.Precision)
            .Build();
        yield return new PropertyUsage.Builder(typeof(DrillTableColumnsViewModel), GroupIdConstants.Columns)
            .Build();
    }

    /// <summary>
    /// The layer stack table uses several of the drill table's view model types, such as alignment,
    /// line width, units and font height/type. Here they all go into Properties with no sub groups,
    /// and units sits in Properties instead of a Units group.
    /// </summary>
    private IEnumerable<PropertyUsage> GetPropertyDataItems_PcbLayerStackTableDataObject()
    {
        yield return new PropertyUsage.Builder(typeof(LocationViewModel), GroupIdConstants.Location)
            .WithIsHiddenWhenPlacing()
            .Build();
        yield return new PropertyUsage.Builder(typeof(LayerViewModel), GroupIdConstants.Properties)
            .Build();   
        yield return new PropertyUsage.Builder(typeof(TableAlignmentViewModel), GroupIdConstants.Properties)
            .Build();
        yield return new PropertyUsage.Builder(typeof(UnitsViewModel), GroupIdConstants.Properties)
            .Build();
        yield return new PropertyUsage.Builder(typeof(LayerStackTableBoardMapViewModel), GroupIdConstants.Properties)
            .Build();
        yield return new PropertyUsage.Builder(typeof(LayerStackTableBoardThicknessViewModel), GroupIdConstants.Properties)
            .Build();
        yield return new PropertyUsage.Builder(typeof(TableLineWidthViewModel), GroupIdConstants.Properties)
            .Build();
        yield return new PropertyUsage.Builder(typeof(TextFontHeightViewModel), GroupIdConstants.Properties)
            .Build();
        yield return new PropertyUsage.Builder(typeof(TextFontTypeViewModel), GroupIdConstants.Properties)
            .Build();
        // Columns uses its own layer stack view model but the same Columns group id as the drill
        // table.
        yield return new PropertyUsage.Builder(typeof(LayerStackTableColumnsViewModel), GroupIdConstants.Columns)
            .Build();
    }

    /// <summary>
    /// A reuse block yields seven entries, all in the General group. Designator and description
    /// have no sub group; the five reuse block entries share the ReuseBlockRevision sub group.
    /// </summary>
    private IEnumerable<PropertyUsage> GetPropertyDataItems_ReuseBlockDataObject()
    {   
        yield return new PropertyUsage.Builder(typeof(PcbPrimitiveDesignatorTextViewModel), GroupIdConstants.General)
            .Build();    
        yield return new PropertyUsage.Builder(typeof(PcbPrimitiveDescriptionViewModel), GroupIdConstants.General)
            .Build();
        yield return new PropertyUsage.Builder(typeof(ReuseBlockNameViewModel), GroupIdConstants.General)
            .WithSubGroupId(SubGroupIdConstants.ReuseBlockRevision)
            .Build();
        yield return new PropertyUsage.Builder(typeof(ReuseBlockPCBLayoutViewModel), GroupIdConstants.General)
            .WithSubGroupId(SubGroupIdConstants.ReuseBlockRevision)
            .Build();
        yield return new PropertyUsage.Builder(typeof(ReuseBlockRevisionIDViewModel), GroupIdConstants.General)
            .WithSubGroupId(SubGroupIdConstants.ReuseBlockRevision)
            .Build();
        yield return new PropertyUsage.Builder(typeof(ReuseBlockSourceViewModel), GroupIdConstants.General)
            .WithSubGroupId(SubGroupIdConstants.ReuseBlockRevision)
            .Build();
        yield return new PropertyUsage.Builder(typeof(ReuseBlockHealthIndicatorViewModel), GroupIdConstants.General)
            .WithSubGroupId(SubGroupIdConstants.ReuseBlockRevision)
            .Build();
    }

    /// <summary>
    /// Bend name, location and stack regions share Properties, and the line, radius and angle
    /// entries each get their own group.
    /// </summary>
    private IEnumerable<PropertyUsage> GetPropertyDataItems_PcbBendDataObject()
    {
        yield return new PropertyUsage.Builder(typeof(BendNameViewModel), GroupIdConstants.Properties)
            .Build();
        // In a bend, location goes into Properties rather than the Location group, and it is not
        // marked hidden while placing.
        yield return new PropertyUsage.Builder(typeof(LocationViewModel), GroupIdConstants.Properties)
            .Build();
        yield return new PropertyUsage.Builder(typeof(BendStackRegionsViewModel), GroupIdConstants.Properties)
            .Build();
        yield return new PropertyUsage.Builder(typeof(BendLinePropertiesViewModel), GroupIdConstants.BendLine)
            .Build();
        yield return new PropertyUsage.Builder(typeof(BendRadiusViewModel), GroupIdConstants.BendZone)
            .Build();
        yield return new PropertyUsage.Builder(typeof(BendAngleViewModel), GroupIdConstants.BendAngle)
            .Build();
    }

    /// <summary>
    /// A baseline dimension yields entries in four groups: Style, Properties, Units and Value, in
    /// that order.
    /// </summary>
    private IEnumerable<PropertyUsage> GetPropertyDataItems_PcbBaselineDimensionDataObject()
    {
        yield return new PropertyUsage.Builder(typeof(DimensionArrowLineWidthViewModel), GroupIdConstants.Style)
            .Build();
        // The extension line and arrow style entries call WithSubGroup, while the text height
        // entries further down call WithSubGroupId; these are two different builder methods.
        yield return new PropertyUsage.Builder(typeof(DimensionExtensionLineWidthViewModel), GroupIdConstants.Style)
            .WithSubGroup(SubGroupIdConstants.ExtensionLine)
            .Build();
        yield return new PropertyUsage.Builder(typeof(DimensionExtensionPickGapViewModel), GroupIdConstants.Style)
            .WithSubGroup(SubGroupIdConstants.ExtensionLine)
            .Build();
        yield return new PropertyUsage.Builder(typeof(DimensionExtensionOffsetViewModel), GroupIdConstants.Style)
            .WithSubGroup(SubGroupIdConstants.ExtensionLine)
            .Build();
        // The text gap entry is also placed in the ExtensionLine sub group, next to the three
        // extension line values.
        yield return new PropertyUsage.Builder(typeof(DimensionTextGapViewModel), GroupIdConstants.Style)
            .WithSubGroup(SubGroupIdConstants.ExtensionLine)
            .Build();
        yield return new PropertyUsage.Builder(typeof(DimensionArrowStyleViewModel), GroupIdConstants.Style)
            .WithSubGroup(SubGroupIdConstants.ArrowStyle)
            .Build();
        // Layer, text position and arrow position are in Properties with no sub group.
        yield return new PropertyUsage.Builder(typeof(LayerViewModel), GroupIdConstants.Properties)
            .Build();
        yield return new PropertyUsage.Builder(typeof(DimensionTextPositionViewModel), GroupIdConstants.Properties)
            .Build();
        yield return new PropertyUsage.Builder(typeof(DimensionArrowPositionViewModel), GroupIdConstants.Properties)
            .Build();
        yield return new PropertyUsage.Builder(typeof(TextFontHeightViewModel), GroupIdConstants.Properties)
            .WithSubGroupId(SubGroupIdConstants.TextHeight)
            .Build();
        // Location here shares the TextHeight sub group with font height and type, between them in
        // yield order, and is not hidden while placing.
        yield return new PropertyUsage.Builder(typeof(LocationViewModel), GroupIdConstants.Properties)
            .WithSubGroupId(SubGroupIdConstants.TextHeight)
            .Build();
        yield return new PropertyUsage.Builder(typeof(TextFontTypeViewModel), GroupIdConstants.Properties)
            .WithSubGroupId(SubGroupIdConstants.TextHeight)
            .Build();
        // Units and precision both go into the Units group; this object has no separate Precision
        // group as the drill table does.
        yield return new PropertyUsage.Builder(typeof(DimensionUnitsViewModel), GroupIdConstants.Units)
        .Build();
        yield return new PropertyUsage.Builder(typeof(DimensionPrecisionViewModel), GroupIdConstants.Units)
            .Build();
        // Text format, prefix, suffix and sample are four entries in the Value group, ending the
        // sequence.
        yield return new PropertyUsage.Builder(typeof(DimensionTextFormatViewModel), GroupIdConstants.Value)
            .Build();
        yield return new PropertyUsage.Builder(typeof(DimensionPrefixViewModel), GroupIdConstants.Value)
            .Build();
        yield return new PropertyUsage.Builder(typeof(DimensionSuffixViewModel), GroupIdConstants.Value)
            .Build();
        yield return new PropertyUsage.Builder(typeof(DimensionSampleViewModel), GroupIdConstants.Value)
            .Build();
    }

}
