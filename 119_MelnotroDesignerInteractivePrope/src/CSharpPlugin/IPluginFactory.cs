/*
 * Contract for producing a plugin instance, typed as object, from an IClient.
 */
using RT_ClientServerInterface;

namespace CSharpPlugin;

public interface IPluginFactory
{
    object InvokePluginFactory(IClient clientSupporter);
}
