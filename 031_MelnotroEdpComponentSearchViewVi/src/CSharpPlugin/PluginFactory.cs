using System.Runtime.InteropServices;
using RT_ClientServerInterface;

namespace CSharpPlugin
{
    [ComVisible(true), ClassInterface(ClassInterfaceType.None)]
    public class PluginFactory : IPluginFactory
    {
        /// <summary>
        /// Called by the host when it loads the plug-in.
        /// </summary>
        public object InvokePluginFactory(IClient client) => new ComponentSearchServerModule(client);
    }

    public interface IPluginFactory
    {
        object InvokePluginFactory(IClient client);
    }
}
