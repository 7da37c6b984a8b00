// Stand-in for the host's interop enum RT_ClientServerInterface.EDMNotificationCodes.
namespace RT_ClientServerInterface
{
    public enum EDMNotificationCodes
    {
        EDM_NOTIFICATION_EVENT_UPDATE,
        EDM_NOTIFICATION_EVENT_BEFOREDELETE
    }
}
