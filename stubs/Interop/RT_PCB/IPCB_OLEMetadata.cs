// Stand-in for the host's interop interface RT_PCB.IPCB_OLEMetadata.
namespace RT_PCB
{
    public interface IPCB_OLEMetadata : IPCB_Primitive
    {
        int GetState_LocationX();
        int GetState_LocationY();
        double GetState_Rotation();
        void SetState_LocationX(int value);
        void SetState_LocationY(int value);
        void SetState_Rotation(double value);
        void CloseOLEEditor(bool apply);
        void Invalidate();
        void RebuildAfterUpdate();
        void ShowOLEEditor();
    }
}
