// Stand-in for the host's interop interface RT_ClientServerInterface.ISystemNotification.
namespace RT_ClientServerInterface
{
    public interface ISystemNotification : INotification
    {
        const int CONNECTED_TO_SERVER = 8;
        int GetCode();
    }
}
