// Stand-in for the host's interop interface EDP.Common.Notifications.IFastCrossSelectNotification: a cross-select from another editor.
namespace EDP.Common.Notifications
{
    public interface IFastCrossSelectNotification
    {
        SCHInterfaces.ISCHCrossSelectList GetCrossSelectList();
    }
}
