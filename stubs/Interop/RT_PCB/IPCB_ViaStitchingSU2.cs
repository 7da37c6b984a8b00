// Stand-in for the host's interop interface RT_PCB.IPCB_ViaStitchingSU2.
namespace RT_PCB
{
    public interface IPCB_ViaStitchingSU2 : IPCB_SmartUnionObject, IPCB_Primitive
    {
        IPCB_ViaStitchingOptions2 GetState_Options2();
        IPCB_ViaStitchingOptions2 GetState_Options();
        bool DefineArea();
        bool GetState_IsConstrainArea();
        void SetState_IsConstrainArea(bool value);
        bool GetState_NeedRebuild();
        void SetState_NeedRebuild(bool value);
    }
}
