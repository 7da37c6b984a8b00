// Stand-in for the host's interop constants RT_ClientServerInterface.TDocNotificationType: the codes of document notifications.
namespace RT_ClientServerInterface
{
    public static class TDocNotificationType
    {
        public const int cDocNotifyLoaded = 1;
    }
}
