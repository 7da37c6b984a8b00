/*
 * Supplies an empty settings type and the factory the host calls to build the plugin module for
 * its client.
 */
using DXP;

namespace Melnotro.Ansys.Exporter
{
    public class Configuration
    {
        public Configuration()
        {

        }

        public static Configuration Defaults
        {
            get
            {
                return new Configuration();
            }
        }
    }
}
namespace CSharpPlugin
{
    /// <summary>
    /// With no class interface generated, COM callers reach this object only through
    /// IPluginFactory.
    /// </summary>
    [System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.None)]
    public class PluginFactory : IPluginFactory
    {
        public object InvokePluginFactory(DXP.IClient client)
        {
            return new Melnotro.Ansys.Exporter.PluginModule(client);
        }
    }
}
