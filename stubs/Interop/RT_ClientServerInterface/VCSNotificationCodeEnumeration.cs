// Stand-in for the host's interop constants RT_ClientServerInterface.VCSNotificationCodeEnumeration (the codes this tree uses).
namespace RT_ClientServerInterface
{
    public static class VCSNotificationCodeEnumeration
    {
        public const int VCSNOTIFY_POST_CHECKIN = 1;
        public const int VCSNOTIFY_POST_CHECKOUT = 2;
    }
}
