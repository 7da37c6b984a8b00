/*
 * Classifies an arbitrary object from the PCB editor by how much the property panel supports it,
 * returning None for anything that is not an IPCB_Primitive. For primitives, the object ID picks
 * Full, ReadOnly or None. A few coarse IDs defer to a second switch on the finer viewable object
 * ID. Board outlines are Full only while a bending line is selected, and reuse blocks whose ID
 * matches no case are still reported as Full.
 */
using Melnotro.Designer.InteractiveProperties.Views.NewWorkflow.Data;
using RT_PCB;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow;

internal class PcbExternalObjectSupportInfo : IExternalObjectSupportInfo
{
    public ExternalObjectSupportInfo GetExternalObjectSupportInfo(object externalObject)
    {
        // A null argument also fails this pattern, so it yields None instead of throwing.
        if (externalObject is not IPCB_Primitive pcbPrim)
            return ExternalObjectSupportInfo.None;
        
        switch (pcbPrim.GetState_ObjectID())
        {
            case TObjectId.VIA:
                return ExternalObjectSupportInfo.Full;

            // These IDs are too broad to decide on their own, so support is judged from the
            // primitive's viewable object ID instead.
            case TObjectId.eObjectId_PADCACHE:
            case TObjectId.COMPONENT:
            case TObjectId.eViewableObject:
                return GetByViewableObjectId(pcbPrim);

            case TObjectId.BOARD_OUTLINE:

                // If the primitive reports BOARD_OUTLINE but does not implement IPCB_BoardOutline,
                // the cast gives null and the null-conditional leaves bendingLine null.
                var board = pcbPrim as IPCB_BoardOutline;
                var bendingLine = board?.GetState_SelectedBendingLine();

                // For example, an outline with no selected bending line is ReadOnly, and selecting
                // a bending line makes the same outline Full.
                return bendingLine is null ? ExternalObjectSupportInfo.ReadOnly : ExternalObjectSupportInfo.Full;

            case TObjectId.TRACK:
            case TObjectId.ARC:
            case TObjectId.PAD:
            case TObjectId.FILL:
            case TObjectId.REGION:
            case TObjectId.TEXT:
            case TObjectId.POLYGON:
            case TObjectId.COMPONENT_BODY:
            case TObjectId.eNetObject:
            case TObjectId.eEmbeddedObject:
            case TObjectId.eConfigurationID:
            case TObjectId.eDocumentAttachmentObject:
            case TObjectId.COPPER:
                return ExternalObjectSupportInfo.Full;

            case TObjectId.eDifferentialPair:
                return ExternalObjectSupportInfo.Full;
        }

        // Reached only when the object ID matched no case above, so reuse blocks are recognised by
        // interface rather than by ID.
        if (pcbPrim is IPCB_ReuseBlock)
            return ExternalObjectSupportInfo.Full;

        return ExternalObjectSupportInfo.None;
    }

    private ExternalObjectSupportInfo GetByViewableObjectId(IPCB_Primitive pcbPrim)
    {
        // Any viewable ID not listed here falls through to None.
        switch (pcbPrim.GetState_ViewableObjectID())
        {
            case TViewableObjectID.eViewableObject_BoardOutline:
            case TViewableObjectID.eViewableObject_Fill:
            case TViewableObjectID.eViewableObject_Region:
            case TViewableObjectID.eViewableObject_Text:
            case TViewableObjectID.eViewableObject_Arc:
            case TViewableObjectID.eViewableObject_Track:
            case TViewableObjectID.eViewableObject_Pad:
            case TViewableObjectID.eViewableObject_Via:
            case TViewableObjectID.eViewableObject_Polygon:
            case TViewableObjectID.eViewableObject_Component:
            case TViewableObjectID.eViewableObject_ComponentBody:
            case TViewableObjectID.eViewableObject_Dimension:
            case TViewableObjectID.eViewableObject_Coordinate:
            case TViewableObjectID.eViewableObject_NB_REG_BE_RepourObj:
            case TViewableObjectID.eViewableObject_NB_REG_BE_BoardShapeObject:
            case TViewableObjectID.eViewableObject_NB_REG_BE_RoomRuleObject:
            case TViewableObjectID.eViewableObject_NB_REG_BE_DSPRuleVarThresObject:
            case TViewableObjectID.eViewableObject_NB_REG_BE_Layer:
            case TViewableObjectID.eViewableObject_SplitPlaneReportObj:
            case TViewableObjectID.eViewableObject_NB_REG_BE_Shape3DObject:
                return ExternalObjectSupportInfo.Full;
        }
        
        return ExternalObjectSupportInfo.None;
    }
}
