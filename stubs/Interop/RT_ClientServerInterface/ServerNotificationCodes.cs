// Stand-in for the host's interop enum RT_ClientServerInterface.ServerNotificationCodes.
namespace RT_ClientServerInterface
{
    public enum ServerNotificationCodes
    {
        SERVER_LOGIN,
        SERVER_LOGOUT
    }
}
