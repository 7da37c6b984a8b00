// Stand-in for the host's interop constants PCBViewNotificationsInterface.TInteractiveProcessNotification.
namespace PCBViewNotificationsInterface
{
    public static class TInteractiveProcessNotification
    {
        public const int eIP_ObjectProperty_Changed = 1201;
        public const int eIP_WorkingObjectAppeared = 1202;
        public const int eIP_WorkingObjectDisappeared = 1203;
    }
}
