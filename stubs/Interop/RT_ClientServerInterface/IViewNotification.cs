// Stand-in for the host's interop interface RT_ClientServerInterface.IViewNotification.
namespace RT_ClientServerInterface
{
    public interface IViewNotification : INotification
    {
        const int GUI_WRITABLE_IS_READY = 17;
        int GetCode();
    }
}
