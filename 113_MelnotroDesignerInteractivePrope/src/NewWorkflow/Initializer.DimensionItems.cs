/*
 * Builds the ordered property entries for each of six dimension kinds. Each entry pairs a
 * view-model type with a group id and, for some entries, a sub-group id. Each method is a lazy
 * iterator, so no PropertyUsage is created until the sequence is enumerated, and every enumeration
 * creates new ones through PropertyUsage.Builder, ending each chain with Build. The methods take
 * no arguments and read no fields, so their output depends only on the constants they name.
 * Entries come out in the order written, grouped Style, Properties, Units, Value wherever those
 * groups appear.
 */
using System.Collections.Generic;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.ViewModels;
using Melnotro.Designer.InteractiveProperties.Views.NewWorkflow.Data;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow;

partial class Initializer
{
    #region PcbLinearDimensionDataObject

    /// <summary>
    /// Yields 18 entries: six Style, six Properties, two Units and four Value. The ExtensionLine
    /// and ArrowStyle entries under Style get their sub-group through WithSubGroup, while the three
    /// TextHeight entries under Properties use WithSubGroupId.
    /// </summary>
    private IEnumerable<PropertyUsage> GetPropertyDataItems_PcbLinearDimensionDataObject()
    {
        // The arrow line width is the only Style entry here built without a sub-group call; the
        // five after it are split between the ExtensionLine and ArrowStyle sub-groups.
        yield return new PropertyUsage.Builder(typeof(DimensionArrowLineWidthViewModel), GroupIdConstants.Style).Build();
        yield return new PropertyUsage.Builder(typeof(DimensionExtensionLineWidthViewModel), GroupIdConstants.Style).WithSubGroup(SubGroupIdConstants.ExtensionLine).Build();
        yield return new PropertyUsage.Builder(typeof(DimensionExtensionPickGapViewModel), GroupIdConstants.Style).WithSubGroup(SubGroupIdConstants.ExtensionLine).Build();
        yield return new PropertyUsage.Builder(typeof(DimensionExtensionOffsetViewModel), GroupIdConstants.Style).WithSubGroup(SubGroupIdConstants.ExtensionLine).Build();
        // Text gap sits in the ExtensionLine sub-group alongside the extension line settings, and
        // keeps that placement in the radial and leader lists too.
        yield return new PropertyUsage.Builder(typeof(DimensionTextGapViewModel), GroupIdConstants.Style).WithSubGroup(SubGroupIdConstants.ExtensionLine).Build();
        yield return new PropertyUsage.Builder(typeof(DimensionArrowStyleViewModel), GroupIdConstants.Style).WithSubGroup(SubGroupIdConstants.ArrowStyle).Build();

        // Layer, text position and arrow position are built with no sub-group call, so they sit
        // directly in the Properties group ahead of the TextHeight sub-group entries.
        yield return new PropertyUsage.Builder(typeof(LayerViewModel), GroupIdConstants.Properties).Build();
        yield return new PropertyUsage.Builder(typeof(DimensionTextPositionViewModel), GroupIdConstants.Properties).Build();
        yield return new PropertyUsage.Builder(typeof(DimensionArrowPositionViewModel), GroupIdConstants.Properties).Build();
        yield return new PropertyUsage.Builder(typeof(TextFontHeightViewModel), GroupIdConstants.Properties).WithSubGroupId(SubGroupIdConstants.TextHeight).Build();
        // LocationViewModel is placed under the TextHeight sub-group, between font height and font
        // type; the radial lists leave this entry out entirely.
        yield return new PropertyUsage.Builder(typeof(LocationViewModel), GroupIdConstants.Properties).WithSubGroupId(SubGroupIdConstants.TextHeight).Build();
        yield return new PropertyUsage.Builder(typeof(TextFontTypeViewModel), GroupIdConstants.Properties).WithSubGroupId(SubGroupIdConstants.TextHeight).Build();

        // Units and precision form their own group, which only the linear and radial lists
        // include.
        yield return new PropertyUsage.Builder(typeof(DimensionUnitsViewModel), GroupIdConstants.Units).Build();
        yield return new PropertyUsage.Builder(typeof(DimensionPrecisionViewModel), GroupIdConstants.Units).Build();

        // The Value group runs format, prefix, suffix, then sample, and the linear and radial
        // lists all keep this order.
        yield return new PropertyUsage.Builder(typeof(DimensionTextFormatViewModel), GroupIdConstants.Value).Build();
        yield return new PropertyUsage.Builder(typeof(DimensionPrefixViewModel), GroupIdConstants.Value).Build();
        yield return new PropertyUsage.Builder(typeof(DimensionSuffixViewModel), GroupIdConstants.Value).Build();
        yield return new PropertyUsage.Builder(typeof(DimensionSampleViewModel), GroupIdConstants.Value).Build();
    }

    #endregion

    #region PcbLinearDiameterDimensionDataObject

    /// <summary>
    /// Yields the same 18 entries in the same order as the linear dimension list; the two methods
    /// are written out separately, so a change to one does not reach the other.
    /// </summary>
    private IEnumerable<PropertyUsage> GetPropertyDataItems_PcbLinearDiameterDimensionDataObject()
    {
        yield return new PropertyUsage.Builder(typeof(DimensionArrowLineWidthViewModel), GroupIdConstants.Style).Build();
        yield return new PropertyUsage.Builder(typeof(DimensionExtensionLineWidthViewModel), GroupIdConstants.Style).WithSubGroup(SubGroupIdConstants.ExtensionLine).Build();
        yield return new PropertyUsage.Builder(typeof(DimensionExtensionPickGapViewModel), GroupIdConstants.Style).WithSubGroup(SubGroupIdConstants.ExtensionLine).Build();
        yield return new PropertyUsage.Builder(typeof(DimensionExtensionOffsetViewModel), GroupIdConstants.Style).WithSubGroup(SubGroupIdConstants.ExtensionLine).Build();
        yield return new PropertyUsage.Builder(typeof(DimensionTextGapViewModel), GroupIdConstants.Style).WithSubGroup(SubGroupIdConstants.ExtensionLine).Build();
        yield return new PropertyUsage.Builder(typeof(DimensionArrowStyleViewModel), GroupIdConstants.Style).WithSubGroup(SubGroupIdConstants.ArrowStyle).Build();

        yield return new PropertyUsage.Builder(typeof(LayerViewModel), GroupIdConstants.Properties).Build();
        yield return new PropertyUsage.Builder(typeof(DimensionTextPositionViewModel), GroupIdConstants.Properties).Build();
        yield return new PropertyUsage.Builder(typeof(DimensionArrowPositionViewModel), GroupIdConstants.Properties).Build();
        yield return new PropertyUsage.Builder(typeof(TextFontHeightViewModel), GroupIdConstants.Properties).WithSubGroupId(SubGroupIdConstants.TextHeight).Build();
        yield return new PropertyUsage.Builder(typeof(LocationViewModel), GroupIdConstants.Properties).WithSubGroupId(SubGroupIdConstants.TextHeight).Build();
        yield return new PropertyUsage.Builder(typeof(TextFontTypeViewModel), GroupIdConstants.Properties).WithSubGroupId(SubGroupIdConstants.TextHeight).Build();

        yield return new PropertyUsage.Builder(typeof(DimensionUnitsViewModel), GroupIdConstants.Units).Build();
        yield return new PropertyUsage.Builder(typeof(DimensionPrecisionViewModel), GroupIdConstants.Units).Build();

        yield return new PropertyUsage.Builder(typeof(DimensionTextFormatViewModel), GroupIdConstants.Value).Build();
        yield return new PropertyUsage.Builder(typeof(DimensionPrefixViewModel), GroupIdConstants.Value).Build();
        yield return new PropertyUsage.Builder(typeof(DimensionSuffixViewModel), GroupIdConstants.Value).Build();
        yield return new PropertyUsage.Builder(typeof(DimensionSampleViewModel), GroupIdConstants.Value).Build();
    }

    #endregion

    #region PcbRadialDiameterDimensionDataObject

    /// <summary>
    /// Yields 15 entries. Compared with the linear lists, Style drops extension line width, pick
    /// gap and offset, keeping only arrow line width, text gap and arrow style. Properties drops
    /// LocationViewModel but adds DimensionAngularStepViewModel after the arrow position.
    /// </summary>
    private IEnumerable<PropertyUsage> GetPropertyDataItems_PcbRadialDiameterDimensionDataObject()
    {
        yield return new PropertyUsage.Builder(typeof(DimensionArrowLineWidthViewModel), GroupIdConstants.Style).Build();
        yield return new PropertyUsage.Builder(typeof(DimensionTextGapViewModel), GroupIdConstants.Style).WithSubGroup(SubGroupIdConstants.ExtensionLine).Build();
        yield return new PropertyUsage.Builder(typeof(DimensionArrowStyleViewModel), GroupIdConstants.Style).WithSubGroup(SubGroupIdConstants.ArrowStyle).Build();

        yield return new PropertyUsage.Builder(typeof(LayerViewModel), GroupIdConstants.Properties).Build();
        yield return new PropertyUsage.Builder(typeof(DimensionTextPositionViewModel), GroupIdConstants.Properties).Build();
        yield return new PropertyUsage.Builder(typeof(DimensionArrowPositionViewModel), GroupIdConstants.Properties).Build();
        // The angular step entry appears only in the two radial lists.
        yield return new PropertyUsage.Builder(typeof(DimensionAngularStepViewModel), GroupIdConstants.Properties).Build();
        yield return new PropertyUsage.Builder(typeof(TextFontHeightViewModel), GroupIdConstants.Properties).WithSubGroupId(SubGroupIdConstants.TextHeight).Build();
        yield return new PropertyUsage.Builder(typeof(TextFontTypeViewModel), GroupIdConstants.Properties).WithSubGroupId(SubGroupIdConstants.TextHeight).Build();

        yield return new PropertyUsage.Builder(typeof(DimensionUnitsViewModel), GroupIdConstants.Units).Build();
        yield return new PropertyUsage.Builder(typeof(DimensionPrecisionViewModel), GroupIdConstants.Units).Build();

        yield return new PropertyUsage.Builder(typeof(DimensionTextFormatViewModel), GroupIdConstants.Value).Build();
        yield return new PropertyUsage.Builder(typeof(DimensionPrefixViewModel), GroupIdConstants.Value).Build();
        yield return new PropertyUsage.Builder(typeof(DimensionSuffixViewModel), GroupIdConstants.Value).Build();
        yield return new PropertyUsage.Builder(typeof(DimensionSampleViewModel), GroupIdConstants.Value).Build();
    }

    #endregion

    #region PcbRadialDimensionDataObject

    /// <summary>
    /// Yields the same 15 entries, in the same order, as the radial diameter list; each method
    /// keeps its own copy, so edits must be made in both to keep them alike.
    /// </summary>
    private IEnumerable<PropertyUsage> GetPropertyDataItems_PcbRadialDimensionDataObject()
    {
        yield return new PropertyUsage.Builder(typeof(DimensionArrowLineWidthViewModel), GroupIdConstants.Style).Build();
        yield return new PropertyUsage.Builder(typeof(DimensionTextGapViewModel), GroupIdConstants.Style).WithSubGroup(SubGroupIdConstants.ExtensionLine).Build();
        yield return new PropertyUsage.Builder(typeof(DimensionArrowStyleViewModel), GroupIdConstants.Style).WithSubGroup(SubGroupIdConstants.ArrowStyle).Build();

        yield return new PropertyUsage.Builder(typeof(LayerViewModel), GroupIdConstants.Properties).Build();
        yield return new PropertyUsage.Builder(typeof(DimensionTextPositionViewModel), GroupIdConstants.Properties).Build();
        yield return new PropertyUsage.Builder(typeof(DimensionArrowPositionViewModel), GroupIdConstants.Properties).Build();
        yield return new PropertyUsage.Builder(typeof(DimensionAngularStepViewModel), GroupIdConstants.Properties).Build();
        yield return new PropertyUsage.Builder(typeof(TextFontHeightViewModel), GroupIdConstants.Properties).WithSubGroupId(SubGroupIdConstants.TextHeight).Build();
        yield return new PropertyUsage.Builder(typeof(TextFontTypeViewModel), GroupIdConstants.Properties).WithSubGroupId(SubGroupIdConstants.TextHeight).Build();

        yield return new PropertyUsage.Builder(typeof(DimensionUnitsViewModel), GroupIdConstants.Units).Build();
        yield return new PropertyUsage.Builder(typeof(DimensionPrecisionViewModel), GroupIdConstants.Units).Build();

        yield return new PropertyUsage.Builder(typeof(DimensionTextFormatViewModel), GroupIdConstants.Value).Build();
        yield return new PropertyUsage.Builder(typeof(DimensionPrefixViewModel), GroupIdConstants.Value).Build();
        yield return new PropertyUsage.Builder(typeof(DimensionSuffixViewModel), GroupIdConstants.Value).Build();
        yield return new PropertyUsage.Builder(typeof(DimensionSampleViewModel), GroupIdConstants.Value).Build();
    }

    #endregion

    #region PcbOriginalDimensionDataObject

    /// <summary>
    /// Yields 9 entries and has no Units group. Style holds the arrow line width plus
    /// DimensionExtensionLineHeightViewModel, which no other list uses. The Value group drops
    /// prefix and suffix and adds start and end point entries after the sample.
    /// </summary>
    private IEnumerable<PropertyUsage> GetPropertyDataItems_PcbOriginalDimensionDataObject()
    {
        yield return new PropertyUsage.Builder(typeof(DimensionArrowLineWidthViewModel), GroupIdConstants.Style).Build();
        yield return new PropertyUsage.Builder(typeof(DimensionExtensionLineHeightViewModel), GroupIdConstants.Style).WithSubGroup(SubGroupIdConstants.ExtensionLine).Build();

        yield return new PropertyUsage.Builder(typeof(LayerViewModel), GroupIdConstants.Properties).Build();
        // Unlike the other lists, font height and font type are built here with no TextHeight
        // sub-group call, so they sit directly in the Properties group.
        yield return new PropertyUsage.Builder(typeof(TextFontHeightViewModel), GroupIdConstants.Properties).Build();
        yield return new PropertyUsage.Builder(typeof(TextFontTypeViewModel), GroupIdConstants.Properties).Build();

        yield return new PropertyUsage.Builder(typeof(DimensionTextFormatViewModel), GroupIdConstants.Value).Build();
        yield return new PropertyUsage.Builder(typeof(DimensionSampleViewModel), GroupIdConstants.Value).Build();
        // Start and end point entries come last, after the sample; no other list yields them.
        yield return new PropertyUsage.Builder(typeof(DimensionStartPointViewModel), GroupIdConstants.Value).Build();
        yield return new PropertyUsage.Builder(typeof(DimensionEndPointViewModel), GroupIdConstants.Value).Build();
    }

    #endregion

    #region PcbLeaderDimensionDataObject

    /// <summary>
    /// Yields 9 entries from the Style and Properties groups only, with no Units or Value entries.
    /// Style uses DimensionShapeAndStyleViewModel in its own ShapeAndStyle sub-group in place of
    /// arrow style. Properties opens with the leader text entry before the layer.
    /// </summary>
    private IEnumerable<PropertyUsage> GetPropertyDataItems_PcbLeaderDimensionDataObject()
    {
        yield return new PropertyUsage.Builder(typeof(DimensionArrowLineWidthViewModel), GroupIdConstants.Style).Build();
        yield return new PropertyUsage.Builder(typeof(DimensionExtensionPickGapViewModel), GroupIdConstants.Style).WithSubGroup(SubGroupIdConstants.ExtensionLine).Build();
        yield return new PropertyUsage.Builder(typeof(DimensionTextGapViewModel), GroupIdConstants.Style).WithSubGroup(SubGroupIdConstants.ExtensionLine).Build();
        // Shape and style is set through WithSubGroupId, while the two ExtensionLine entries above
        // it use WithSubGroup.
        yield return new PropertyUsage.Builder(typeof(DimensionShapeAndStyleViewModel), GroupIdConstants.Style).WithSubGroupId(SubGroupIdConstants.ShapeAndStyle).Build();

        yield return new PropertyUsage.Builder(typeof(DimensionLeaderTextViewModel), GroupIdConstants.Properties).Build();
        yield return new PropertyUsage.Builder(typeof(LayerViewModel), GroupIdConstants.Properties).Build();
        // Text position is kept, but this list has no arrow position entry.
        yield return new PropertyUsage.Builder(typeof(DimensionTextPositionViewModel), GroupIdConstants.Properties).Build();
        yield return new PropertyUsage.Builder(typeof(TextFontHeightViewModel), GroupIdConstants.Properties).WithSubGroupId(SubGroupIdConstants.TextHeight).Build();
        yield return new PropertyUsage.Builder(typeof(TextFontTypeViewModel), GroupIdConstants.Properties).WithSubGroupId(SubGroupIdConstants.TextHeight).Build();
    }

    #endregion
}
