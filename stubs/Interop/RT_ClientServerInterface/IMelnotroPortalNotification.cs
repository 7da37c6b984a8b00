// Stand-in for the host's interop interface RT_ClientServerInterface.IMelnotroPortalNotification.
namespace RT_ClientServerInterface
{
    public interface IMelnotroPortalNotification : INotification
    {
        const int EV_PORTAL_LOGIN = 0;
        const int EV_PORTAL_LOGOUT = 1;
        int GetCode();
    }
}
