// Stand-in for the host's interop interface PCBInterfaces.IPCB_SelectionObject.
namespace PCBInterfaces
{
    public interface IPCB_SelectionObject
    {
        int GetState_SelectionObjectId();
        string GetState_Name();
        bool GetState_Enabled();
        void SetState_Enabled(bool value);
    }
}
