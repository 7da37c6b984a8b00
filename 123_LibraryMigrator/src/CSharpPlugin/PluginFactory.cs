using System.Runtime.InteropServices;
using LibraryMigrator.Server;
using RT_ClientServerInterface;

namespace CSharpPlugin
{
    [ComVisible(true), ClassInterface(ClassInterfaceType.None)]
    public class PluginFactory : IPluginFactory
    {
        /// <summary>
        /// Called by the host when it loads the plug-in: the module comes from the module container.
        /// </summary>
        public object InvokePluginFactory(IClient client)
        {
            var containerManager = new ContainerManager();
            containerManager.ModuleContainer.RegisterInstance(containerManager);
            return containerManager.ModuleContainer.Resolve<IServerModule>();
        }
    }

    public interface IPluginFactory
    {
        object InvokePluginFactory(IClient client);
    }
}
