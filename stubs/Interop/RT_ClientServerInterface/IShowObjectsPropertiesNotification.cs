// Stand-in for the host's interop interface RT_ClientServerInterface.IShowObjectsPropertiesNotification.
namespace RT_ClientServerInterface
{
    public interface IShowObjectsPropertiesNotification : ITypedNotification
    {
        string GetState_ViewParameters();
    }
}
