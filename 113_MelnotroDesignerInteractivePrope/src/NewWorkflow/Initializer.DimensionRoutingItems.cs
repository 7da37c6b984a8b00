/*
 * Declares, for each kind of PCB object, which property view models appear in its property panel,
 * in which group and subgroup, and with which visibility flags. Each method is a lazy iterator: it
 * builds one `PropertyUsage` per `yield` through a fluent builder that takes the view model type
 * and a group id. The builder then applies optional settings such as a subgroup, hiding flags or
 * document kinds, and ends with `Build`. The order of the `yield` statements is the order in which
 * the items are enumerated, and each enumeration creates new `PropertyUsage` objects. Two routing
 * methods check `PcbHelper.IsTraceCenteringAvailable` while they are being enumerated, so they can
 * yield different item counts on different runs.
 */
using System.Collections.Generic;

using Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.ViewModels;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.ViewModels.NetInformation;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.ViewModels.OutlineVertices;
using Melnotro.Designer.InteractiveProperties.Views.NewWorkflow.Data;

using System.ComponentModel.Composition;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.Helpers;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow
{
    internal partial class Initializer
    {
        /// <summary>
        /// Yields 14 usages for an ordinate dimension, ordered by group: three Style items, then
        /// Properties, then Units, then Value. No items are built until a caller starts enumerating
        /// the result.
        /// </summary>
        private IEnumerable<PropertyUsage> GetPropertyDataItems_PcbOrdinateDimensionDataObject()
        {

            // The first three entries share the Style group and the ExtensionLine subgroup, set
            // with `WithSubGroup`. The later TextHeight entries use the separate builder method
            // `WithSubGroupId`.
            yield return new PropertyUsage.Builder(typeof(DimensionExtensionLineWidthViewModel), GroupIdConstants.Style)
                .WithSubGroup(SubGroupIdConstants.ExtensionLine)
                .Build();

            yield return new PropertyUsage.Builder(typeof(DimensionExtensionPickGapViewModel), GroupIdConstants.Style)
                .WithSubGroup(SubGroupIdConstants.ExtensionLine)
                .Build();

            yield return new PropertyUsage.Builder(typeof(DimensionTextGapViewModel), GroupIdConstants.Style)
                .WithSubGroup(SubGroupIdConstants.ExtensionLine)
                .Build();

            // Layer and text position sit directly in Properties with no subgroup, so they come
            // ahead of the three TextHeight entries that follow.
            yield return new PropertyUsage.Builder(typeof(LayerViewModel), GroupIdConstants.Properties)
                .Build();

            yield return new PropertyUsage.Builder(typeof(DimensionTextPositionViewModel), GroupIdConstants.Properties)
                .Build();

            // Font height, location and font type are each chained to the TextHeight subgroup.
            yield return new PropertyUsage.Builder(typeof(TextFontHeightViewModel), GroupIdConstants.Properties)
                .WithSubGroupId(SubGroupIdConstants.TextHeight)
                .Build();

            yield return new PropertyUsage.Builder(typeof(LocationViewModel), GroupIdConstants.Properties)
                .WithSubGroupId(SubGroupIdConstants.TextHeight)
                .Build();

            yield return new PropertyUsage.Builder(typeof(TextFontTypeViewModel), GroupIdConstants.Properties)
               .WithSubGroupId(SubGroupIdConstants.TextHeight)
               .Build();

            // The Units group holds two entries in this order: units, then precision.
            yield return new PropertyUsage.Builder(typeof(DimensionUnitsViewModel), GroupIdConstants.Units)
                .Build();

            yield return new PropertyUsage.Builder(typeof(DimensionPrecisionViewModel), GroupIdConstants.Units)
              .Build();

            // The Value group holds four entries in a fixed order: format, prefix, suffix, sample.
            yield return new PropertyUsage.Builder(typeof(DimensionTextFormatViewModel), GroupIdConstants.Value)
              .Build();

            yield return new PropertyUsage.Builder(typeof(DimensionPrefixViewModel), GroupIdConstants.Value)
                .Build();

            yield return new PropertyUsage.Builder(typeof(DimensionSuffixViewModel), GroupIdConstants.Value)
                .Build();

            yield return new PropertyUsage.Builder(typeof(DimensionSampleViewModel), GroupIdConstants.Value)
                .Build();
        }

        /// <summary>
        /// Yields only three usages for a center dimension, all in Properties with no subgroups or
        /// style, units or value groups.
        /// </summary>
        private IEnumerable<PropertyUsage> GetPropertyDataItems_PcbCenterDimensionDataObject()
        {
            yield return new PropertyUsage.Builder(typeof(LayerViewModel), GroupIdConstants.Properties)
                .Build();

            yield return new PropertyUsage.Builder(typeof(LocationViewModel), GroupIdConstants.Properties)
                .Build();

            // Only the center size entry carries `WithIsHiddenWhenPlacing`; layer and location
            // have no flags.
            yield return new PropertyUsage.Builder(typeof(DimensionCenterSizeViewModel), GroupIdConstants.Properties)
                .WithIsHiddenWhenPlacing()
                .Build();
        }

        /// <summary>
        /// Yields 17 usages for an angular dimension with the same group order as the ordinate
        /// method. It adds arrow line width, extension offset, arrow style and arrow position, and
        /// has no Location entry.
        /// </summary>
        private IEnumerable<PropertyUsage> GetPropertyDataItems_PcbAngularDimensionDataObject()
        {
            // Arrow line width has no subgroup, so it sits directly in Style ahead of the
            // ExtensionLine entries.
            yield return new PropertyUsage.Builder(typeof(DimensionArrowLineWidthViewModel), GroupIdConstants.Style)
                .Build();

            yield return new PropertyUsage.Builder(typeof(DimensionExtensionLineWidthViewModel), GroupIdConstants.Style)
                .WithSubGroup(SubGroupIdConstants.ExtensionLine)
                .Build();

            yield return new PropertyUsage.Builder(typeof(DimensionExtensionPickGapViewModel), GroupIdConstants.Style)
                .WithSubGroup(SubGroupIdConstants.ExtensionLine)
                .Build();

            // Extension offset is placed third of the four ExtensionLine entries, between pick gap
            // and text gap.
            yield return new PropertyUsage.Builder(typeof(DimensionExtensionOffsetViewModel), GroupIdConstants.Style)
                .WithSubGroup(SubGroupIdConstants.ExtensionLine)
                .Build();

            yield return new PropertyUsage.Builder(typeof(DimensionTextGapViewModel), GroupIdConstants.Style)
                .WithSubGroup(SubGroupIdConstants.ExtensionLine)
                .Build();

            // The ArrowStyle subgroup holds only this single entry.
            yield return new PropertyUsage.Builder(typeof(DimensionArrowStyleViewModel), GroupIdConstants.Style)
                .WithSubGroup(SubGroupIdConstants.ArrowStyle)
                .Build();

            yield return new PropertyUsage.Builder(typeof(LayerViewModel), GroupIdConstants.Properties)
                .Build();

            yield return new PropertyUsage.Builder(typeof(DimensionTextPositionViewModel), GroupIdConstants.Properties)
                .Build();

            // Arrow position follows text position in Properties, and neither has a subgroup.
            yield return new PropertyUsage.Builder(typeof(DimensionArrowPositionViewModel), GroupIdConstants.Properties)
                .Build();

            // Only font height and font type go into TextHeight here, because this method yields
            // no location entry.
            yield return new PropertyUsage.Builder(typeof(TextFontHeightViewModel), GroupIdConstants.Properties)
                .WithSubGroupId(SubGroupIdConstants.TextHeight)
                .Build();

            yield return new PropertyUsage.Builder(typeof(TextFontTypeViewModel), GroupIdConstants.Properties)
               .WithSubGroupId(SubGroupIdConstants.TextHeight)
               .Build();

            yield return new PropertyUsage.Builder(typeof(DimensionUnitsViewModel), GroupIdConstants.Units)
                .Build();

            yield return new PropertyUsage.Builder(typeof(DimensionPrecisionViewModel), GroupIdConstants.Units)
              .Build();

            yield return new PropertyUsage.Builder(typeof(DimensionTextFormatViewModel), GroupIdConstants.Value)
              .Build();

            yield return new PropertyUsage.Builder(typeof(DimensionPrefixViewModel), GroupIdConstants.Value)
                .Build();

            yield return new PropertyUsage.Builder(typeof(DimensionSuffixViewModel), GroupIdConstants.Value)
                .Build();

            yield return new PropertyUsage.Builder(typeof(DimensionSampleViewModel), GroupIdConstants.Value)
                .Build();
        }

        /// <summary>
        /// Yields two usages for interactive line routing, both in Properties: line width first,
        /// then layer.
        /// </summary>
        private IEnumerable<PropertyUsage> GetPropertyDataItems_PcbLineRoutingInteractiveProcessDataObject()
        {
            yield return new PropertyUsage.Builder(typeof(LineWidthViewModel), GroupIdConstants.Properties)
            .Build();
            yield return new PropertyUsage.Builder(typeof(LayerViewModel), GroupIdConstants.Properties)
                .Build();
        }

        /// <summary>
        /// Keepout variant of line routing that uses `RestrictedLayerViewModel` where the plain
        /// method uses `LayerViewModel`. It adds a third entry in its own KeepoutRestriction group.
        /// </summary>
        private IEnumerable<PropertyUsage> GetPropertyDataItems_PcbLineRoutingInteractiveProcessKeepOutDataObject()
        {
            yield return new PropertyUsage.Builder(typeof(LineWidthViewModel), GroupIdConstants.Properties)
            .Build();
            yield return new PropertyUsage.Builder(typeof(RestrictedLayerViewModel), GroupIdConstants.Properties)
                .Build();
            yield return new PropertyUsage.Builder(typeof(KeepoutRestrictionsViewModel), GroupIdConstants.KeepoutRestriction)
                .Build();
        }

        /// <summary>
        /// Yields seven usages for a board region. The Actions group comes first, then Location,
        /// then four Properties entries, and outline vertices last in their own group.
        /// </summary>
        private IEnumerable<PropertyUsage> GetPropertyDataItems_PcbBoardRegionDataObject()
        {
            yield return new PropertyUsage.Builder(typeof(BoardRegionActionsViewModel), GroupIdConstants.Actions)
                .Build();

            // Location here goes into the Location group, while the dimension methods put
            // `LocationViewModel` under Properties.
            yield return new PropertyUsage.Builder(typeof(LocationViewModel), GroupIdConstants.Location)
                .Build();

            yield return new PropertyUsage.Builder(typeof(DesignatorViewModel), GroupIdConstants.Properties)
                .Build();

            yield return new PropertyUsage.Builder(typeof(BoardRegionLayerStackViewModel), GroupIdConstants.Properties)
                .Build();

            yield return new PropertyUsage.Builder(typeof(BoardRegionPriorityViewModel), GroupIdConstants.Properties)
                .Build();

            yield return new PropertyUsage.Builder(typeof(BoardRegionLocked3DViewModel), GroupIdConstants.Properties)
                .Build();

            yield return new PropertyUsage.Builder(typeof(OutlineVerticesViewModel), GroupIdConstants.OutlineVertices)
                .Build();
        }

        /// <summary>
        /// Yields 11 usages for a design view. Three of them (location, define area and layers) are
        /// marked `WithIsHiddenForDefaults`.
        /// </summary>
        private IEnumerable<PropertyUsage> GetPropertyDataItems_PcbDesignViewDataObject()
        {
            // Location
            yield return new PropertyUsage.Builder(typeof(LocationViewModel), GroupIdConstants.Location)
                .WithIsHiddenWhenPlacing()
                .WithIsHiddenForDefaults()
                .Build();

            // The source, source document, mirror, scale and title entries are plain Properties
            // items with no subgroup or flags.
            yield return new PropertyUsage.Builder(typeof(DesignViewSourceViewModel), GroupIdConstants.Properties)
                .Build();

            yield return new PropertyUsage.Builder(typeof(DesignViewSourceDocumentViewModel), GroupIdConstants.Properties)
                .Build();

            yield return new PropertyUsage.Builder(typeof(DesignViewMirrorViewModel), GroupIdConstants.Properties)
                .Build();

            yield return new PropertyUsage.Builder(typeof(DesignViewScaleViewModel), GroupIdConstants.Properties)
                .Build();

            yield return new PropertyUsage.Builder(typeof(DesignViewTitleViewModel), GroupIdConstants.Properties)
                .Build();

            // Font height is yielded here without a subgroup, unlike in the dimension methods
            // where it is chained to TextHeight.
            yield return new PropertyUsage.Builder(typeof(TextFontHeightViewModel), GroupIdConstants.Properties)
                .Build();

            yield return new PropertyUsage.Builder(typeof(DesignViewFontViewModel), GroupIdConstants.Properties)
                .Build();

            // Define area is hidden for defaults but carries no `WithIsHiddenWhenPlacing`, unlike
            // the location entry above.
            yield return new PropertyUsage.Builder(typeof(DesignViewDefineAreaViewModel), GroupIdConstants.Properties)
                .WithIsHiddenForDefaults()
                .Build();

            // The area entry is the only one placed in the DesignViewArea subgroup.
            yield return new PropertyUsage.Builder(typeof(DesignViewAreaViewModel), GroupIdConstants.Properties)
                .WithSubGroupId(SubGroupIdConstants.DesignViewArea)
                .Build();

            // Layers get their own DesignViewLayers group and come last, after every Properties
            // entry.
            yield return new PropertyUsage.Builder(typeof(DesignViewLayersViewModel), GroupIdConstants.DesignViewLayers)
                .WithIsHiddenForDefaults()
                .Build();
        }

        /// <summary>
        /// Yields the usages for interactive routing: 14 when trace centering is available and 13
        /// when it is not. Net information comes first, then layer and preview, then the routing
        /// options, and rules last.
        /// </summary>
        private IEnumerable<PropertyUsage> GetPropertyDataItems_PcbRoutingInteractiveProcessDataObject()
        {
            // This entry is limited by `WithDocumentKinds` to a single document kind, "PCB". No
            // other entry in this method is given document kinds.
            yield return new PropertyUsage.Builder(typeof(NetInformationInteractiveViewModel), GroupIdConstants.NetInformation)
                .WithDocumentKinds(new[] { "PCB" })
                .Build();

            yield return new PropertyUsage.Builder(typeof(LayerViewModel), GroupIdConstants.Properties)
                .Build();

            yield return new PropertyUsage.Builder(typeof(RoutingPreviewViewModel), GroupIdConstants.Properties)
                .Build();

            // Route mode is the only InteractiveRoutingOptions entry with no subgroup, so it comes
            // before the subgrouped options.
            yield return new PropertyUsage.Builder(typeof(RoutingRouteModeViewModel), GroupIdConstants.InteractiveRoutingOptions)
                .Build();

            yield return new PropertyUsage.Builder(typeof(RoutingCornerStyleViewModel), GroupIdConstants.InteractiveRoutingOptions)
                .WithSubGroupId(SubGroupIdConstants.RouteCornerStyle)
                .Build();

            yield return new PropertyUsage.Builder(typeof(RoutingGlossEffortViewModel), GroupIdConstants.InteractiveRoutingOptions)
                .WithSubGroupId(SubGroupIdConstants.RoutingGlossEffort)
                .Build();

            yield return new PropertyUsage.Builder(typeof(RoutingElementOptionsViewModel), GroupIdConstants.InteractiveRoutingOptions)
                .WithSubGroupId(SubGroupIdConstants.RoutingElementOptions)
                .Build();

            yield return new PropertyUsage.Builder(typeof(RoutingClearanceOptionsViewModel), GroupIdConstants.InteractiveRoutingOptions)
                .WithSubGroupId(SubGroupIdConstants.RoutingClearanceOptions)
                .Build();

            // The length gauge uses the same RoutingClearanceOptions subgroup as the clearance
            // options entry just before it.
            yield return new PropertyUsage.Builder(typeof(RoutingLengthGaugeViewModel), GroupIdConstants.InteractiveRoutingOptions)
                .WithSubGroupId(SubGroupIdConstants.RoutingClearanceOptions)
                .Build();

            yield return new PropertyUsage.Builder(typeof(RoutingPadEntryStabilityViewModel), GroupIdConstants.InteractiveRoutingOptions)
                .WithSubGroupId(SubGroupIdConstants.RoutingPadEntryStability)
                .Build();

            // The check runs when enumeration reaches this point, not when the method is called,
            // so each enumeration re-reads it. When it returns false, the miter and arc size entry
            // directly follows pad entry stability.
            if (PcbHelper.IsTraceCenteringAvailable())
            {
                yield return new PropertyUsage.Builder(typeof(RoutingPreferredClearanceViewModel), GroupIdConstants.InteractiveRoutingOptions)
                .WithSubGroupId(SubGroupIdConstants.RoutingPreferredClearance)
                .Build();
            }

            yield return new PropertyUsage.Builder(typeof(RoutingMiterAndArcSizeViewModel), GroupIdConstants.InteractiveRoutingOptions)
                .WithSubGroupId(SubGroupIdConstants.RoutingMiterAndArcSize)
                .Build();

            // The subnet jumper length entry is the last of the routing options, ahead of the
            // rules entry.
            yield return new PropertyUsage.Builder(typeof(RoutingSubnetJumperLengthViewModel), GroupIdConstants.InteractiveRoutingOptions)
                .WithSubGroupId(SubGroupIdConstants.RoutingSubnetJumperLength)
                .Build();

            // Rules sit in a separate Rules group and are always yielded last.
            yield return new PropertyUsage.Builder(typeof(RoutingRulesViewModel), GroupIdConstants.Rules)
               .Build();
        }

        /// <summary>
        /// Yields the usages for differential pair routing: 13 when trace centering is available
        /// and 12 when it is not. It follows the single-net routing method but uses diff pair
        /// information in place of net information and adds a gap entry. It yields no length gauge
        /// or pad entry stability entries.
        /// </summary>
        private IEnumerable<PropertyUsage> GetPropertyDataItems_PcbDiffPairRoutingInteractiveProcessDataObject()
        {
            // As in the single-net method, the information entry is restricted to the "PCB"
            // document kind.
            yield return new PropertyUsage.Builder(typeof(DiffPairInformationInteractiveViewModel), GroupIdConstants.DiffPairInformation)
                .WithDocumentKinds(new[] { "PCB" })
                .Build();

            yield return new PropertyUsage.Builder(typeof(LayerViewModel), GroupIdConstants.Properties)
                .Build();

            // The diff pair gap sits between layer and preview in Properties.
            yield return new PropertyUsage.Builder(typeof(RoutingDiffPairGapViewModel), GroupIdConstants.Properties)
                .Build();

            yield return new PropertyUsage.Builder(typeof(RoutingPreviewViewModel), GroupIdConstants.Properties)
                .Build();

            yield return new PropertyUsage.Builder(typeof(RoutingRouteModeViewModel), GroupIdConstants.InteractiveRoutingOptions)
                .Build();

            yield return new PropertyUsage.Builder(typeof(RoutingCornerStyleViewModel), GroupIdConstants.InteractiveRoutingOptions)
                .WithSubGroupId(SubGroupIdConstants.RouteCornerStyle)
                .Build();

            yield return new PropertyUsage.Builder(typeof(RoutingGlossEffortViewModel), GroupIdConstants.InteractiveRoutingOptions)
                .WithSubGroupId(SubGroupIdConstants.RoutingGlossEffort)
                .Build();

            yield return new PropertyUsage.Builder(typeof(RoutingElementOptionsViewModel), GroupIdConstants.InteractiveRoutingOptions)
                .WithSubGroupId(SubGroupIdConstants.RoutingElementOptions)
                .Build();

            // Here the clearance options entry is the only one in the RoutingClearanceOptions
            // subgroup, because this method yields no length gauge.
            yield return new PropertyUsage.Builder(typeof(RoutingClearanceOptionsViewModel), GroupIdConstants.InteractiveRoutingOptions)
                .WithSubGroupId(SubGroupIdConstants.RoutingClearanceOptions)
                .Build();

            // This is the same enumeration-time check as in the single-net method; when it fails,
            // preferred clearance is skipped and miter and arc size follows clearance options.
            if (PcbHelper.IsTraceCenteringAvailable())
            {
                yield return new PropertyUsage.Builder(typeof(RoutingPreferredClearanceViewModel), GroupIdConstants.InteractiveRoutingOptions)
                .WithSubGroupId(SubGroupIdConstants.RoutingPreferredClearance)
                .Build();
            }

            yield return new PropertyUsage.Builder(typeof(RoutingMiterAndArcSizeViewModel), GroupIdConstants.InteractiveRoutingOptions)
                .WithSubGroupId(SubGroupIdConstants.RoutingMiterAndArcSize)
                .Build();

            yield return new PropertyUsage.Builder(typeof(RoutingSubnetJumperLengthViewModel), GroupIdConstants.InteractiveRoutingOptions)
                .WithSubGroupId(SubGroupIdConstants.RoutingSubnetJumperLength)
                .Build();

            // As in the single-net method, rules come last in their own group.
            yield return new PropertyUsage.Builder(typeof(RoutingRulesViewModel), GroupIdConstants.Rules)
               .Build();
        }
    }
}
