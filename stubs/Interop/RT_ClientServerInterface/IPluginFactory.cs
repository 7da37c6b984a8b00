// Stand-in for the host's interop interface RT_ClientServerInterface.IPluginFactory.
namespace RT_ClientServerInterface
{
    public interface IPluginFactory
    {
        object InvokePluginFactory(IClient client);
    }
}
