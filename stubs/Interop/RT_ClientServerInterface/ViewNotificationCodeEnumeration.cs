// Stand-in for the host's interop constants RT_ClientServerInterface.ViewNotificationCodeEnumeration (the codes this tree uses).
namespace RT_ClientServerInterface
{
    public static class ViewNotificationCodeEnumeration
    {
        public const int VNOT_APP_DONE_CREATE_ALLOCATE = 1;
        public const int VNOT_APP_APPDONE_DEPART = 2;
    }
}
