// Stand-in for the host's interop interface SCHInterfaces.ISch_SelectionObject.
namespace SCHInterfaces
{
    public interface ISch_SelectionObject
    {
        string GetState_Name();
        bool GetState_Enabled();
        int GetState_SelectionObjectId();
        void SetState_Enabled(bool value);
    }
}
