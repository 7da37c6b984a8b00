// Stand-in for the host's interop constants RT_ClientServerInterface.ClientNotifications.
namespace RT_ClientServerInterface
{
    public static class ClientNotifications
    {
        public const int eDocumentInitialized = 101;
        public const int eDocumentModifiedChange = 102;
    }
}
