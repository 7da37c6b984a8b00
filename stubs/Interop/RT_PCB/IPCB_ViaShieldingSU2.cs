// Stand-in for the host's interop interface RT_PCB.IPCB_ViaShieldingSU2.
namespace RT_PCB
{
    public interface IPCB_ViaShieldingSU2 : IPCB_SmartUnionObject
    {
        object GetState_Options();
        bool DefineConstraintArea();
        bool GetState_IsConstraintArea();
        void SetState_IsConstraintArea(bool value);
        bool GetState_NeedRebuild();
        void SetState_NeedRebuild(bool value);
    }
}
