// Stand-in for the host SDK's DXP.TViewNotification.
namespace DXP
{
    public enum TViewNotification
    {
        VN_Select
    }
}
