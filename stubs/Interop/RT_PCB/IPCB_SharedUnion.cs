// Stand-in for the host's interop interface RT_PCB.IPCB_SharedUnion.
namespace RT_PCB
{
    public interface IPCB_SharedUnion
    {
        void MoveByXY(int dx, int dy);
        bool GetState_PrimitiveLockOnLayer(Basic.TV7_Layer layer);
        Basic.TV7_Layer GetState_ActiveLayer();
        void CancelEditing();
        void EditPrimitiveOnLayer(Basic.TV7_Layer layer);
        IPCB_Primitive GetState_OwnerPrimitive();
        void ResetTransormToLastStateOnLayer(Basic.TV7_Layer layer);
    }
}
