// Stand-in for the host's interop interface RT_ClientServerInterface.IEDM_Notification.
namespace RT_ClientServerInterface
{
    public interface IEDM_Notification : INotification
    {
        int GetCode();
        string GetContentTypeGUID();
        string GetDItemGUID();
    }
}
