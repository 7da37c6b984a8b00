// Stand-in for the host's interop interface PCBInterfaces.IPCB_ModelProperties_Cylinder.
namespace PCBInterfaces
{
    public interface IPCB_ModelProperties_Cylinder
    {
        int GetState_Height();
        void SetState_Height(int value);
        int GetState_Radius();
        void SetState_Radius(int value);
    }
}
