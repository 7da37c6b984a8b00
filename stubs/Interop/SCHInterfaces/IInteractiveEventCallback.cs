// Stand-in for the host's interop interface SCHInterfaces.IInteractiveEventCallback: what the object editor calls when an interactive event comes.
namespace SCHInterfaces
{
    public interface IInteractiveEventCallback
    {
        void OnEvent();
        void OnCancel();
    }
}
