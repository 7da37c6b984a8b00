// Stand-in for the host's interop interface PCBInterfaces.IPCB_ModelProperties_Sphere.
namespace PCBInterfaces
{
    public interface IPCB_ModelProperties_Sphere
    {
        int GetState_Radius();
        void SetState_Radius(int value);
    }
}
