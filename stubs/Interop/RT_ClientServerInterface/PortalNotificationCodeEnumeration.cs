// Stand-in for the host's interop constants RT_ClientServerInterface.PortalNotificationCodeEnumeration (the codes this tree uses).
namespace RT_ClientServerInterface
{
    public static class PortalNotificationCodeEnumeration
    {
        public const int PNOT_CURRENT_USER_CHANGED = 1;
        public const int PNOT_PORTAL_LOGIN_CHANGED = 2;
    }
}
