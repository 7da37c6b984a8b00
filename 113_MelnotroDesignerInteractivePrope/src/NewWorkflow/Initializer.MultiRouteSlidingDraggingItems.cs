/*
 * Declares which property view models appear for three interactive PCB routing processes
 * (multi-route, sliding and via dragging), and under which group and optional subgroup. Each
 * method is an iterator that yields one PropertyUsage per view model type, built through
 * PropertyUsage.Builder. Because the methods use yield return, nothing is built until a caller
 * enumerates the result, and enumerating again builds new PropertyUsage objects. The same view
 * model type can be placed differently per process: RoutingGlossEffortViewModel has its own
 * subgroup under InteractiveRoutingOptions for multi-route, but sits directly under Properties for
 * sliding and via dragging.
 */
using System.Collections.Generic;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.ViewModels;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.ViewModels.NetInformation;
using Melnotro.Designer.InteractiveProperties.Views.NewWorkflow.Data;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow
{
    internal partial class Initializer
    {
        /// <summary>
        /// Yields the multi-route set. Layer, template and preview go under Properties; route mode,
        /// corner style, gloss effort and element options go under InteractiveRoutingOptions; the
        /// routing rules get their own Rules group.
        /// </summary>
        private IEnumerable<PropertyUsage> GetPropertyDataItems_PcbMultiRouteInteractiveProcessDataObject()
        {
            yield return new PropertyUsage.Builder(
                    typeof(LayerViewModel),
                    GroupIdConstants.Properties)
                .Build();
            yield return new PropertyUsage.Builder(
                    typeof(TemplateViewModel),
                    GroupIdConstants.Properties)
                .Build();
            yield return new PropertyUsage.Builder(
                    typeof(MultiRoutingPreviewViewModel),
                    GroupIdConstants.Properties)
                .Build();
            yield return new PropertyUsage.Builder(
                    typeof(RoutingRouteModeViewModel),
                    GroupIdConstants.InteractiveRoutingOptions)
                .Build();
            // In this method only these three interactive routing options get a subgroup. Route
            // mode, placed just above, sits in the same group without one.
            yield return new PropertyUsage.Builder(
                    typeof(RoutingCornerStyleViewModel),
                    GroupIdConstants.InteractiveRoutingOptions)
                .WithSubGroupId(SubGroupIdConstants.RouteCornerStyle)
                .Build();
            yield return new PropertyUsage.Builder(
                    typeof(RoutingGlossEffortViewModel),
                    GroupIdConstants.InteractiveRoutingOptions)
                .WithSubGroupId(SubGroupIdConstants.RoutingGlossEffort)
                .Build();
            yield return new PropertyUsage.Builder(
                    typeof(RoutingElementOptionsViewModel),
                    GroupIdConstants.InteractiveRoutingOptions)
                .WithSubGroupId(SubGroupIdConstants.RoutingElementOptions)
                .Build();
            // This is the only entry in the three methods that targets the Rules group.
            yield return new PropertyUsage.Builder(
                    typeof(RoutingRulesViewModel),
                    GroupIdConstants.Rules)
                .Build();
        }

        /// <summary>
        /// Yields the sliding set. Every entry except net information goes under Properties, and
        /// the last four are split into named subgroups.
        /// </summary>
        private IEnumerable<PropertyUsage> GetPropertyDataItems_PcbSlidingInteractiveProcessDataObject()
        {
            // Net information is the only entry in these methods that is restricted to document
            // kinds, here the single kind "PCB". The others set no such restriction.
            yield return new PropertyUsage.Builder(
                    typeof(NetInformationInteractiveViewModel),
                    GroupIdConstants.NetInformation)
                .WithDocumentKinds(["PCB"])
                .Build();
            yield return new PropertyUsage.Builder(
                    typeof(RoutingGlossEffortViewModel),
                    GroupIdConstants.Properties)
                .Build();
            yield return new PropertyUsage.Builder(
                    typeof(RoutingHuggingStyleViewModel),
                    GroupIdConstants.Properties)
                .Build();
            yield return new PropertyUsage.Builder(
                    typeof(RoutingRouteModeViewModel),
                    GroupIdConstants.Properties)
                .Build();
            yield return new PropertyUsage.Builder(
                    typeof(RoutingVertexActionViewModel),
                    GroupIdConstants.Properties)
                .Build();
            yield return new PropertyUsage.Builder(
                    typeof(RoutingSlidingOptionsViewModel),
                    GroupIdConstants.Properties)
                .WithSubGroupId(SubGroupIdConstants.RoutingSlidingOptions)
                .Build();
            yield return new PropertyUsage.Builder(
                    typeof(RoutingClearanceOptionsViewModel),
                    GroupIdConstants.Properties)
                .WithSubGroupId(SubGroupIdConstants.RoutingClearanceOptions)
                .Build();
            yield return new PropertyUsage.Builder(
                    typeof(RoutingPadEntryStabilityViewModel),
                    GroupIdConstants.Properties)
                .WithSubGroupId(SubGroupIdConstants.RoutingPadEntryStability)
                .Build();
            yield return new PropertyUsage.Builder(
                    typeof(RoutingMiterAndArcSizeViewModel),
                    GroupIdConstants.Properties)
                .WithSubGroupId(SubGroupIdConstants.RoutingMiterAndArcSize)
                .Build();
        }

        /// <summary>
        /// Yields the via-dragging set. It starts with the same gloss effort, hugging style and
        /// route mode entries as sliding and ends with the same pad-entry and miter/arc entries. It
        /// has no net information or vertex action entries, and its via dragging options take the
        /// place of the sliding and clearance options.
        /// </summary>
        private IEnumerable<PropertyUsage> GetPropertyDataItems_PcbViaDraggingInteractiveProcessDataObject()
        {
            yield return new PropertyUsage.Builder(
                    typeof(RoutingGlossEffortViewModel),
                    GroupIdConstants.Properties)
                .Build();
            yield return new PropertyUsage.Builder(
                    typeof(RoutingHuggingStyleViewModel),
                    GroupIdConstants.Properties)
                .Build();
            yield return new PropertyUsage.Builder(
                    typeof(RoutingRouteModeViewModel),
                    GroupIdConstants.Properties)
                .Build();
            yield return new PropertyUsage.Builder(
                    typeof(RoutingViaDraggingOptionsViewModel),
                    GroupIdConstants.Properties)
                .WithSubGroupId(SubGroupIdConstants.RoutingViaDraggingOptions)
                .Build();
            yield return new PropertyUsage.Builder(
                    typeof(RoutingPadEntryStabilityViewModel),
                    GroupIdConstants.Properties)
                .WithSubGroupId(SubGroupIdConstants.RoutingPadEntryStability)
                .Build();
            yield return new PropertyUsage.Builder(
                    typeof(RoutingMiterAndArcSizeViewModel),
                    GroupIdConstants.Properties)
                .WithSubGroupId(SubGroupIdConstants.RoutingMiterAndArcSize)
                .Build();
        }
    }
}
