// Stand-in for the host's interop enum RT_PCB.TSnappingEntity.
namespace RT_PCB
{
    public enum TSnappingEntity
    {
        AvailablePrimitives,
        ElectricalObjectCenters,
        ElectricalObjectHotSpots,
        Grid,
        Guides,
        Objects,
        PolygonEdges,
        PreviousPrimitiveLocation,
        ReferencePoint,
        aPCB_SNAPPING_ENTITY_ARC,
        aPCB_SNAPPING_ENTITY_AXIAL,
        aPCB_SNAPPING_ENTITY_BOARDLINE,
        aPCB_SNAPPING_ENTITY_COMPONENT,
        aPCB_SNAPPING_ENTITY_EDGE,
        aPCB_SNAPPING_ENTITY_FILL,
        aPCB_SNAPPING_ENTITY_GRID,
        aPCB_SNAPPING_ENTITY_GUIDE,
        aPCB_SNAPPING_ENTITY_PAD_CENTER,
        aPCB_SNAPPING_ENTITY_PAD_HOLE,
        aPCB_SNAPPING_ENTITY_PAD_VERTEX,
        aPCB_SNAPPING_ENTITY_REGION,
        aPCB_SNAPPING_ENTITY_TEXT,
        aPCB_SNAPPING_ENTITY_TRACK,
        aPCB_SNAPPING_ENTITY_VCUT,
        aPCB_SNAPPING_ENTITY_VIA,
        eSnappingEntity_Axis,
        eSnappingEntity_Grid,
        eSnappingEntity_Guide
    }
}
