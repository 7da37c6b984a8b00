/*
 * Contract for an object that builds a plugin instance from a client.
 */
using RT_ClientServerInterface;

namespace CSharpPlugin {
  public interface IPluginFactory {
    object InvokePluginFactory(IClient client);
  }
}
