// Stand-in for the host's interop constants RT_ClientServerInterface.SystemNotificationCodeEnumeration (the codes this tree uses).
namespace RT_ClientServerInterface
{
    public static class SystemNotificationCodeEnumeration
    {
        public const int SNOT_NEW_SESSION = 1;
    }
}
