// Stand-in for the host's interop interface RT_ClientServerInterface.IPluginsRegistryItem.
namespace RT_ClientServerInterface
{
    public interface IPluginsRegistryItem
    {
    }
}
