// Stand-in for the host's popup library enum Melnotro.Dxp.Edms.PopupNotifications.PopupNotificationPlacement.
namespace Melnotro.Dxp.Edms.PopupNotifications
{
    public enum PopupNotificationPlacement
    {
        AlignParentRightBottom
    }
}
