/*
 * Declares a factory contract that builds a plugin object from a given client.
 */
using RT_ClientServerInterface;

namespace CSharpPlugin
{
    public interface IPluginFactory
    {
        object InvokePluginFactory(IClient client);
    }
}
