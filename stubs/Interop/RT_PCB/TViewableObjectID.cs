// Stand-in for the host's interop enum RT_PCB.TViewableObjectID.
namespace RT_PCB
{
    public enum TViewableObjectID
    {
        ePCB_ViewableObjectComment,
        eConstraintObject_RigidFlex,
        eArcObject_CornerChamfer,
        eViewableObject_BoardOutline,
        eViewableObject_Fill,
        eViewableObject_Region,
        eViewableObject_Text,
        eViewableObject_Arc,
        eViewableObject_Track,
        eViewableObject_Pad,
        eViewableObject_Via,
        eViewableObject_Polygon,
        eViewableObject_Component,
        eViewableObject_ComponentBody,
        eViewableObject_LibraryComponentBody,
        eViewableObject_Dimension,
        eViewableObject_Coordinate,
        eViewableObject_NB_REG_BE_RepourObj,
        eViewableObject_NB_REG_BE_BoardShapeObject,
        eViewableObject_NB_REG_BE_RoomRuleObject,
        eViewableObject_NB_REG_BE_DSPRuleVarThresObject,
        eViewableObject_NB_REG_BE_Layer,
        eViewableObject_SplitPlaneReportObj,
        eViewableObject_NB_REG_BE_Shape3DObject
    }
}
