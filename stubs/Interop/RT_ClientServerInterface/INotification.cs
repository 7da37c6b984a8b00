// Stand-in for the host's interop interface RT_ClientServerInterface.INotification.
namespace RT_ClientServerInterface
{
    public interface INotification
    {
    }
}
