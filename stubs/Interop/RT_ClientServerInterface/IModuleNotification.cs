// Stand-in for the host's interop interface RT_ClientServerInterface.IModuleNotification: a module (server) of the host has loaded.
namespace RT_ClientServerInterface
{
    public interface IModuleNotification : INotification
    {
        string GetModuleName();
    }
}
