// Stand-in for the host's interop interface SCHInterfaces.IAssistantManager: the editor assistant that is told of edits.
namespace SCHInterfaces
{
    public interface IAssistantManager
    {
        void Notify(IAssistantNotification notification);
    }
}
