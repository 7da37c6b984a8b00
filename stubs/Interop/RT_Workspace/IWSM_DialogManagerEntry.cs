// Stand-in for the host's interop interface RT_Workspace.IWSM_DialogManagerEntry.
namespace RT_Workspace
{
    public interface IWSM_DialogManagerEntry
    {
        void HandleNotification(RT_ClientServerInterface.INotification argNotification);
    }
}
