// Stand-in for the host's interop interface RT_ClientServerInterface.IPluginsRegistry.
namespace RT_ClientServerInterface
{
    public interface IPluginsRegistry
    {
        IPluginsRegistryItem FindItemByHRID(string hrid);
    }
}
