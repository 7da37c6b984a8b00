// Stand-in for the host's interop interface SCHInterfaces.IAssistantNotification.
namespace SCHInterfaces
{
    public interface IAssistantNotification
    {
    }
}
