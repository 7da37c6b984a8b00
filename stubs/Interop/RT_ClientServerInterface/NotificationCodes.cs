// Stand-in for the host's interop enum RT_ClientServerInterface.NotificationCodes.
namespace RT_ClientServerInterface
{
    public enum NotificationCodes
    {
        DOCUMENT_ACTIVATING
    }
}
