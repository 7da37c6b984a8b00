/*
 * Declares a single method that maps an IClient to an untyped plug-in object.
 */
using RT_ClientServerInterface;

namespace CSharpPlugin
{
    public interface IPluginFactory
    {
        object InvokePluginFactory(IClient client);
    }
}
