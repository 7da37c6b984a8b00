// Stand-in for the host's interop enum RT_PCB.TObjectId. The numbers are the ones 112's data objects
// give as their ObjectId (arc 1, via 3, track 4, text 5, fill 6, connection line 7, net 8, polygon 10,
// region 11, 3D body 12, room 16, split plane 22, board 25, bend on the board outline 26), since
// PcbDataObjectFactory finds a data object by the host object's id; the others only need to differ.
// The capitalised names that 113's support info reads are other names of the same kinds.
namespace RT_PCB
{
    public enum TObjectId
    {
        eNoObject,
        eArcObject,
        ePadObject,
        eViaObject,
        eTrackObject,
        eTextObject,
        eFillObject,
        eConnectionObject,
        eNetObject,
        eComponentObject,
        ePolyObject,
        eRegionObject,
        eComponentBodyObject,
        eDimensionObject,
        eCoordinateObject,
        eClassObject,
        eRuleObject,
        eFromToObject,
        eDifferentialPairObject,
        eViolationObject,
        eEmbeddedObject,
        eEmbeddedBoardObject,
        eSplitPlaneObject,
        eTraceObject,
        eSpareViaObject,
        eBoardObject,
        eBoardOutlineObject,
        ePolyRegionObject,
        ePcbFromToObject,
        eObjectId_PADCACHE,
        eViewableObject,
        eConfigurationID,
        eDocumentAttachmentObject,
        COPPER,
        eDifferentialPair,
        VIA = eViaObject,
        COMPONENT = eComponentObject,
        BOARD_OUTLINE = eBoardOutlineObject,
        TRACK = eTrackObject,
        ARC = eArcObject,
        PAD = ePadObject,
        FILL = eFillObject,
        REGION = eRegionObject,
        TEXT = eTextObject,
        POLYGON = ePolyObject,
        COMPONENT_BODY = eComponentBodyObject
    }
}
