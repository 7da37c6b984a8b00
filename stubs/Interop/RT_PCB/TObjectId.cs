// Stand-in for the host's interop enum RT_PCB.TObjectId.
namespace RT_PCB
{
    public enum TObjectId
    {
        eComponentObject,
        ePolyObject,
        eSplitPlaneObject,
        eNetObject = 6,
        eDimensionObject = 17,
        eCoordinateObject = 5,
        eViaObject = 3, // PcbViaDataObject.ObjectId
        eConnectionObject = 7,
        eDifferentialPairObject,
        eClassObject,
        eViolationObject,
        eRuleObject,
        eEmbeddedObject,
        eFromToObject,
        eBoardObject,
        eArcObject,
        ePadObject,
        eTrackObject = 4, // PcbTrackDataObject.ObjectId
        eTextObject = 18,
        eFillObject,
        eEmbeddedBoardObject,
        eRegionObject,
        eComponentBodyObject,
        eNoObject,
        ePolyRegionObject,
        eTraceObject,
        eSpareViaObject,
        eBoardOutlineObject,
        ePcbFromToObject,
        VIA,
        eObjectId_PADCACHE,
        COMPONENT,
        eViewableObject,
        BOARD_OUTLINE,
        TRACK,
        ARC,
        PAD,
        FILL,
        REGION,
        TEXT,
        POLYGON,
        COMPONENT_BODY,
        eConfigurationID,
        eDocumentAttachmentObject,
        COPPER,
        eDifferentialPair
    }
}
