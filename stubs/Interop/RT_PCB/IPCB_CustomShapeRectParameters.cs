// Stand-in for the host's interop interface RT_PCB.IPCB_CustomShapeRectParameters.
namespace RT_PCB
{
    public interface IPCB_CustomShapeRectParameters : IPCB_CustomShapeParameters
    {
        bool GetState_CornerEnabled(TRectCorner corner);
        void SetState_CornerEnabled(TRectCorner corner, bool value);
    }
}
