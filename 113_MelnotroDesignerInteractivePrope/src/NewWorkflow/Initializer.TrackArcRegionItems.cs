/*
 * Lists, for each kind of PCB primitive (track, keepout track, wirebond, arc, keepout arc, polygon
 * pour, split plane, region, keepout region), the property entries that pair a view-model type
 * with a group id and display options. Most entries are built the same way: a
 * PropertyUsage.Builder takes the view-model type and group id, optional With calls add document
 * kinds, a sub-group id or hidden flags, and Build produces the item. The locked-info entry comes
 * from DxpHelper.CreatePrimitiveLockedInfoPropertyData instead. The methods share no state, so
 * they can be called in any order, and each is a lazy iterator whose sequence order is the order
 * of its yield statements.
 */
using System.Collections.Generic;
using System.ComponentModel.Composition;

using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.ViewModels;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.ViewModels.NetInformation;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.ViewModels.OutlineVertices;
using Melnotro.Designer.InteractiveProperties.Views.NewWorkflow.Data;
using DxpHelper = Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.Initialization.Helper;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow;

internal partial class Initializer
{
    /// <summary>
    /// Because this is an iterator, nothing is built until the result is enumerated. Each new
    /// enumeration runs the body again and builds fresh PropertyUsage objects, so callers that
    /// enumerate more than once get separate instances.
    /// </summary>
    private IEnumerable<PropertyUsage> GetPropertyDataItems_PcbTrackDataObject()
    {
        // Net information is limited to the "PCB" and "Pcb3DR" document kinds and marked hidden
        // for defaults, the same combination used for the net entries of the other non-keepout
        // primitives.
        yield return new PropertyUsage.Builder(typeof(NetInformationViewModel), GroupIdConstants.NetInformation).WithDocumentKinds(new[] { "PCB", "Pcb3DR" }).WithIsHiddenForDefaults().Build();
        // On a track, Location is tagged with "PCB" and "PCBLIB". The Location entries of the
        // wirebond, arc and keepout objects carry no document kinds.
        yield return new PropertyUsage.Builder(typeof(LocationViewModel), GroupIdConstants.Location).WithDocumentKinds(new[] { "PCB", "PCBLIB" }).WithIsHiddenWhenPlacing().WithIsHiddenForDefaults().Build();
        // The locked-info entry goes into the Properties group next to the builder-made entries
        // below it. It is produced by the helper rather than by a builder chain here.
        yield return DxpHelper.CreatePrimitiveLockedInfoPropertyData(GroupIdConstants.Properties);
        yield return new PropertyUsage.Builder(typeof(NetEditorViewModel), GroupIdConstants.Properties).WithDocumentKinds(new[] { "PCB", "Pcb3DR" }).WithIsHiddenForDefaults().Build();
        yield return new PropertyUsage.Builder(typeof(LayerViewModel), GroupIdConstants.Properties).Build();
        yield return new PropertyUsage.Builder(typeof(PropagationDelayViewModel), GroupIdConstants.Properties).Build();
        // SharedGroupViewModel opens the TrackGeometry sub-group, so on a track it sits with
        // width, start, end and length. On arcs and regions it carries no sub-group id.
        yield return new PropertyUsage.Builder(typeof(SharedGroupViewModel), GroupIdConstants.Properties).WithSubGroupId(SubGroupIdConstants.TrackGeometry).Build();
        yield return new PropertyUsage.Builder(typeof(TrackWidthViewModel), GroupIdConstants.Properties).WithSubGroupId(SubGroupIdConstants.TrackGeometry).Build();
        // Start and end are tagged with "PCB" and "PCBLIB" and hidden for defaults, while width on
        // the line above is neither limited nor hidden.
        yield return new PropertyUsage.Builder(typeof(TrackStartViewModel), GroupIdConstants.Properties).WithDocumentKinds(new[] { "PCB", "PCBLIB" }).WithSubGroupId(SubGroupIdConstants.TrackGeometry).WithIsHiddenForDefaults().Build();
        yield return new PropertyUsage.Builder(typeof(TrackEndViewModel), GroupIdConstants.Properties).WithDocumentKinds(new[] { "PCB", "PCBLIB" }).WithSubGroupId(SubGroupIdConstants.TrackGeometry).WithIsHiddenForDefaults().Build();
        // Length is hidden for defaults here, unlike the wirebond list, where TrackLengthViewModel
        // has no hidden flag.
        yield return new PropertyUsage.Builder(typeof(TrackLengthViewModel), GroupIdConstants.Properties).WithSubGroupId(SubGroupIdConstants.TrackGeometry).WithIsHiddenForDefaults().Build();
        yield return new PropertyUsage.Builder(typeof(PasteMaskViewModel), GroupIdConstants.PasteMaskExpansion).WithDocumentKinds(new[] { "PCB", "PCBLIB" }).Build();
        yield return new PropertyUsage.Builder(typeof(SolderMaskViewModel), GroupIdConstants.SolderMaskExpansion).WithDocumentKinds(new[] { "PCB", "PCBLIB" }).Build();
    }

    /// <summary>
    /// A keepout track has no net information, net editor, locked info or mask entries. Its layer
    /// entry uses RestrictedLayerViewModel, and none of its entries carries document kinds.
    /// </summary>
    private IEnumerable<PropertyUsage> GetPropertyDataItems_PcbKeepoutTrackDataObject()
    {
        // Hidden both while placing and for defaults, and listed under the Location group rather
        // than in Properties.
        yield return new PropertyUsage.Builder(typeof(LocationViewModel), GroupIdConstants.Location).WithIsHiddenWhenPlacing().WithIsHiddenForDefaults().Build();
        yield return new PropertyUsage.Builder(typeof(RestrictedLayerViewModel), GroupIdConstants.Properties).Build();
        yield return new PropertyUsage.Builder(typeof(TrackWidthViewModel), GroupIdConstants.Properties).WithSubGroupId(SubGroupIdConstants.TrackGeometry).Build();
        yield return new PropertyUsage.Builder(typeof(TrackStartViewModel), GroupIdConstants.Properties).WithSubGroupId(SubGroupIdConstants.TrackGeometry).WithIsHiddenForDefaults().Build();
        yield return new PropertyUsage.Builder(typeof(TrackEndViewModel), GroupIdConstants.Properties).WithSubGroupId(SubGroupIdConstants.TrackGeometry).WithIsHiddenForDefaults().Build();
        yield return new PropertyUsage.Builder(typeof(TrackLengthViewModel), GroupIdConstants.Properties).WithSubGroupId(SubGroupIdConstants.TrackGeometry).WithIsHiddenForDefaults().Build();
        // The restriction settings get their own KeepoutRestriction group, as in the keepout arc
        // and keepout region lists.
        yield return new PropertyUsage.Builder(typeof(KeepoutRestrictionsViewModel), GroupIdConstants.KeepoutRestriction).Build();
    }

    /// <summary>
    /// The wirebond list follows the track list for net, location, lock, layer and delay. Its
    /// geometry sub-group adds a wirebonding length, and a separate Profile group is appended at
    /// the end.
    /// </summary>
    private IEnumerable<PropertyUsage> GetPropertyDataItems_PcbWirebondDataObject()
    {
        yield return new PropertyUsage.Builder(typeof(NetInformationViewModel), GroupIdConstants.NetInformation).WithDocumentKinds(new[] { "PCB", "Pcb3DR" }).WithIsHiddenForDefaults().Build();
        yield return new PropertyUsage.Builder(typeof(LocationViewModel), GroupIdConstants.Location).WithIsHiddenWhenPlacing().WithIsHiddenForDefaults().Build();
        yield return DxpHelper.CreatePrimitiveLockedInfoPropertyData(GroupIdConstants.Properties);
        yield return new PropertyUsage.Builder(typeof(NetEditorViewModel), GroupIdConstants.Properties).WithDocumentKinds(new[] { "PCB", "Pcb3DR" }).WithIsHiddenForDefaults().Build();
        yield return new PropertyUsage.Builder(typeof(LayerViewModel), GroupIdConstants.Properties).Build();
        yield return new PropertyUsage.Builder(typeof(PropagationDelayViewModel), GroupIdConstants.Properties).Build();
        yield return new PropertyUsage.Builder(typeof(TrackWidthViewModel), GroupIdConstants.Properties).WithSubGroupId(SubGroupIdConstants.TrackGeometry).Build();
        yield return new PropertyUsage.Builder(typeof(TrackStartViewModel), GroupIdConstants.Properties).WithSubGroupId(SubGroupIdConstants.TrackGeometry).WithIsHiddenForDefaults().Build();
        yield return new PropertyUsage.Builder(typeof(TrackEndViewModel), GroupIdConstants.Properties).WithSubGroupId(SubGroupIdConstants.TrackGeometry).WithIsHiddenForDefaults().Build();
        // Wirebonding length sits in the TrackGeometry sub-group between end and track length and
        // is hidden for defaults.
        yield return new PropertyUsage.Builder(typeof(WirebondingLengthViewModel), GroupIdConstants.Properties).WithSubGroupId(SubGroupIdConstants.TrackGeometry).WithIsHiddenForDefaults().Build();
        // Track length here is not hidden for defaults, so the two length entries differ in that
        // flag.
        yield return new PropertyUsage.Builder(typeof(TrackLengthViewModel), GroupIdConstants.Properties).WithSubGroupId(SubGroupIdConstants.TrackGeometry).Build();
        // The profile is the last item and uses its own Profile group.
        yield return new PropertyUsage.Builder(typeof(WirebondingProfileViewModel), GroupIdConstants.Profile).Build();
    }

    /// <summary>
    /// In the arc list, SharedGroupViewModel comes before the net editor and propagation delay
    /// comes before layer, which is the reverse of the track order. The yield order is the sequence
    /// order returned.
    /// </summary>
    private IEnumerable<PropertyUsage> GetPropertyDataItems_PcbArcDataObject()
    {
        yield return new PropertyUsage.Builder(typeof(NetInformationViewModel), GroupIdConstants.NetInformation).WithDocumentKinds(new[] { "PCB", "Pcb3DR" }).WithIsHiddenForDefaults().Build();
        yield return new PropertyUsage.Builder(typeof(LocationViewModel), GroupIdConstants.Location).WithIsHiddenWhenPlacing().WithIsHiddenForDefaults().Build();
        yield return DxpHelper.CreatePrimitiveLockedInfoPropertyData(GroupIdConstants.Properties);
        yield return new PropertyUsage.Builder(typeof(SharedGroupViewModel), GroupIdConstants.Properties).Build();
        yield return new PropertyUsage.Builder(typeof(NetEditorViewModel), GroupIdConstants.Properties).WithDocumentKinds(new[] { "PCB", "Pcb3DR" }).WithIsHiddenForDefaults().Build();
        yield return new PropertyUsage.Builder(typeof(PropagationDelayViewModel), GroupIdConstants.Properties).Build();
        yield return new PropertyUsage.Builder(typeof(LayerViewModel), GroupIdConstants.Properties).Build();
        // Width carries no TrackGeometry sub-group here, so for arcs it sits directly in the
        // Properties group beside ArcGeometryViewModel.
        yield return new PropertyUsage.Builder(typeof(TrackWidthViewModel), GroupIdConstants.Properties).Build();
        // Arc geometry is hidden for defaults. The flag is set through the builder chain as shown.
        yield return new PropertyUsage.Builder(typeof(ArcGeometryViewModel), GroupIdConstants.Properties).WithIsHiddenForDefaults().WithIsHiddenForDefaults().Build();
        // The arc mask entries carry no document kinds, unlike the track and region mask entries,
        // which are limited to "PCB" and "PCBLIB".
        yield return new PropertyUsage.Builder(typeof(PasteMaskViewModel), GroupIdConstants.PasteMaskExpansion).Build();
        yield return new PropertyUsage.Builder(typeof(SolderMaskViewModel), GroupIdConstants.SolderMaskExpansion).Build();
    }

    /// <summary>
    /// The keepout arc list mirrors the keepout track list, with ArcGeometryViewModel in place of
    /// the start, end and length entries.
    /// </summary>
    private IEnumerable<PropertyUsage> GetPropertyDataItems_PcbKeepoutArcDataObject()
    {
        yield return new PropertyUsage.Builder(typeof(LocationViewModel), GroupIdConstants.Location).WithIsHiddenWhenPlacing().WithIsHiddenForDefaults().Build();
        yield return new PropertyUsage.Builder(typeof(RestrictedLayerViewModel), GroupIdConstants.Properties).Build();
        yield return new PropertyUsage.Builder(typeof(TrackWidthViewModel), GroupIdConstants.Properties).Build();
        yield return new PropertyUsage.Builder(typeof(ArcGeometryViewModel), GroupIdConstants.Properties).WithIsHiddenForDefaults().WithIsHiddenForDefaults().Build();
        yield return new PropertyUsage.Builder(typeof(KeepoutRestrictionsViewModel), GroupIdConstants.KeepoutRestriction).Build();
    }

    /// <summary>
    /// A polygon pour starts with an actions entry in its own PolygonPourActions group, hidden
    /// while placing and for defaults, ahead of the net entries.
    /// </summary>
    private IEnumerable<PropertyUsage> GetPropertyDataItems_PcbPolygonPourDataObject()
    {
        yield return new PropertyUsage.Builder(typeof(PolygonPourActionsViewModel), GroupIdConstants.PolygonPourActions).WithIsHiddenWhenPlacing().WithIsHiddenForDefaults().Build();
        yield return new PropertyUsage.Builder(typeof(NetInformationViewModel), GroupIdConstants.NetInformation).WithDocumentKinds(new[] { "PCB", "Pcb3DR" }).WithIsHiddenForDefaults().Build();
        yield return new PropertyUsage.Builder(typeof(NetEditorViewModel), GroupIdConstants.Properties).WithDocumentKinds(new[] { "PCB", "Pcb3DR" }).WithIsHiddenForDefaults().Build();
        yield return new PropertyUsage.Builder(typeof(LayerViewModel), GroupIdConstants.Properties).Build();
        // Designator is not tagged with document kinds or hidden flags.
        yield return new PropertyUsage.Builder(typeof(DesignatorViewModel), GroupIdConstants.Properties).Build();
        yield return new PropertyUsage.Builder(typeof(AreaViewModel), GroupIdConstants.Properties).WithIsHiddenForDefaults().Build();
        // Here Location goes into the Properties group under the Location sub-group instead of the
        // Location group used by tracks and arcs.
        yield return new PropertyUsage.Builder(typeof(LocationViewModel), GroupIdConstants.Properties).WithSubGroupId(SubGroupIdConstants.Location).WithIsHiddenWhenPlacing().WithIsHiddenForDefaults().Build();
        yield return new PropertyUsage.Builder(typeof(PolygonPourPreviewViewModel), GroupIdConstants.Properties).WithSubGroupId(SubGroupIdConstants.PolygonPourPreview).Build();
        // Outline vertices use a separate OutlineVertices group and are hidden for defaults but
        // not while placing.
        yield return new PropertyUsage.Builder(typeof(OutlineVerticesViewModel), GroupIdConstants.OutlineVertices).WithIsHiddenForDefaults().Build();
    }

    /// <summary>
    /// The split plane list is a shorter form of the polygon pour list. It keeps the actions, net,
    /// layer and preview entries but has no designator, area, location or outline vertices.
    /// </summary>
    private IEnumerable<PropertyUsage> GetPropertyDataItems_PcbSplitPlaneDataObject()
    {
        yield return new PropertyUsage.Builder(typeof(PolygonPourActionsViewModel), GroupIdConstants.PolygonPourActions).WithIsHiddenWhenPlacing().WithIsHiddenForDefaults().Build();
        yield return new PropertyUsage.Builder(typeof(NetInformationViewModel), GroupIdConstants.NetInformation).WithDocumentKinds(new[] { "PCB", "Pcb3DR" }).WithIsHiddenForDefaults().Build();
        yield return new PropertyUsage.Builder(typeof(NetEditorViewModel), GroupIdConstants.Properties).WithDocumentKinds(new[] { "PCB", "Pcb3DR" }).WithIsHiddenForDefaults().Build();
        yield return new PropertyUsage.Builder(typeof(LayerViewModel), GroupIdConstants.Properties).Build();
        yield return new PropertyUsage.Builder(typeof(PolygonPourPreviewViewModel), GroupIdConstants.Properties).WithSubGroupId(SubGroupIdConstants.PolygonPourPreview).Build();
    }

    /// <summary>
    /// Most region entries from RegionKindViewModel onward are tagged with "PCB" and "PCBLIB",
    /// unlike the keepout region list, which tags none.
    /// </summary>
    private IEnumerable<PropertyUsage> GetPropertyDataItems_PcbRegionDataObject()
    {
        // The first region entry puts ConnectionLinePropertiesViewModel into the Net group, which
        // none of the other lists in this file uses.
        yield return new PropertyUsage.Builder(typeof(ConnectionLinePropertiesViewModel), GroupIdConstants.Net).Build();
        yield return new PropertyUsage.Builder(typeof(NetInformationViewModel), GroupIdConstants.NetInformation).WithDocumentKinds(new[] { "PCB", "Pcb3DR" }).WithIsHiddenForDefaults().Build();
        yield return DxpHelper.CreatePrimitiveLockedInfoPropertyData(GroupIdConstants.Properties);
        yield return new PropertyUsage.Builder(typeof(SharedGroupViewModel), GroupIdConstants.Properties).Build();
        yield return new PropertyUsage.Builder(typeof(NetEditorViewModel), GroupIdConstants.Properties).WithDocumentKinds(new[] { "PCB", "Pcb3DR" }).WithIsHiddenForDefaults().Build();
        yield return new PropertyUsage.Builder(typeof(LayerViewModel), GroupIdConstants.Properties).Build();
        // Kind, cavity height and arc approximation carry document kinds but no hidden flags.
        yield return new PropertyUsage.Builder(typeof(RegionKindViewModel), GroupIdConstants.Properties).WithDocumentKinds(new[] { "PCB", "PCBLIB" }).Build();
        yield return new PropertyUsage.Builder(typeof(RegionCavityHeightViewModel), GroupIdConstants.Properties).WithDocumentKinds(new[] { "PCB", "PCBLIB" }).Build();
        yield return new PropertyUsage.Builder(typeof(RegionArcApproxViewModel), GroupIdConstants.Properties).WithDocumentKinds(new[] { "PCB", "PCBLIB" }).Build();
        // Area, location and outline vertices are each hidden while placing and for defaults. The
        // polygon pour list hides its outline vertices for defaults only.
        yield return new PropertyUsage.Builder(typeof(AreaViewModel), GroupIdConstants.Properties).WithDocumentKinds(new[] { "PCB", "PCBLIB" }).WithIsHiddenWhenPlacing().WithIsHiddenForDefaults().Build();
        yield return new PropertyUsage.Builder(typeof(LocationViewModel), GroupIdConstants.Properties).WithDocumentKinds(new[] { "PCB", "PCBLIB" }).WithSubGroupId(SubGroupIdConstants.Location).WithIsHiddenWhenPlacing().WithIsHiddenForDefaults().Build();
        yield return new PropertyUsage.Builder(typeof(OutlineVerticesViewModel), GroupIdConstants.OutlineVertices).WithDocumentKinds(new[] { "PCB", "PCBLIB" }).WithIsHiddenWhenPlacing().WithIsHiddenForDefaults().Build();
        yield return new PropertyUsage.Builder(typeof(PasteMaskViewModel), GroupIdConstants.PasteMaskExpansion).WithDocumentKinds(new[] { "PCB", "PCBLIB" }).Build();
        yield return new PropertyUsage.Builder(typeof(SolderMaskViewModel), GroupIdConstants.SolderMaskExpansion).WithDocumentKinds(new[] { "PCB", "PCBLIB" }).Build();
    }

    /// <summary>
    /// A keepout region keeps the shared group, arc approximation, location and outline vertices of
    /// a region. It replaces layer with RestrictedLayerViewModel, adds
    /// KeepoutRestrictionsViewModel, and drops the net, lock, kind, cavity, area and mask entries.
    /// </summary>
    private IEnumerable<PropertyUsage> GetPropertyDataItems_PcbKeepoutRegionDataObject()
    {
        // SharedGroupViewModel is the first item of this sequence, ahead of the restricted layer.
        yield return new PropertyUsage.Builder(typeof(SharedGroupViewModel), GroupIdConstants.Properties).Build();
        yield return new PropertyUsage.Builder(typeof(RestrictedLayerViewModel), GroupIdConstants.Properties).Build();
        yield return new PropertyUsage.Builder(typeof(RegionArcApproxViewModel), GroupIdConstants.Properties).Build();
        yield return new PropertyUsage.Builder(typeof(LocationViewModel), GroupIdConstants.Properties).WithSubGroupId(SubGroupIdConstants.Location).WithIsHiddenWhenPlacing().WithIsHiddenForDefaults().Build();
        yield return new PropertyUsage.Builder(typeof(OutlineVerticesViewModel), GroupIdConstants.OutlineVertices).WithIsHiddenForDefaults().Build();
        yield return new PropertyUsage.Builder(typeof(KeepoutRestrictionsViewModel), GroupIdConstants.KeepoutRestriction).Build();
    }
}
