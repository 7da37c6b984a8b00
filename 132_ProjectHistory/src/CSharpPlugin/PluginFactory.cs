using System.Runtime.InteropServices;
using RT_ClientServerInterface;
using ProjectHistory;

namespace CSharpPlugin
{
    [ComVisible(true), ClassInterface(ClassInterfaceType.None)]
    public class PluginFactory : IPluginFactory
    {
        /// <summary>
        /// Called by the host when it loads the plug-in: the module serves the ProjectHistory document kind and commands.
        /// </summary>
        public object InvokePluginFactory(IClient client)
        {
            return new PluginServerModule(client, Constants.PluginNameProjectHistory);
        }
    }

    public interface IPluginFactory
    {
        object InvokePluginFactory(IClient client);
    }
}
