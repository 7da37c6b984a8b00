// Stand-in for the host's interop interface Rt_EDMS.Interfaces.INotificationService: the server's push-notification (websocket) channels.

namespace Rt_EDMS.Interfaces
{
    public interface INotificationService
    {
        bool GetConnected();
        bool IsSubscribed(string channel);
        bool Subscribe(string channel);
        bool UnSubscribe(string channel);
    }
}
