/*
 * Exposes to COM a factory that hands back the BOM manager server module.
 */
using RT_ClientServerInterface;

namespace CSharpPlugin
{
    using Melnotro.BOM;

    [System.Runtime.InteropServices.ComVisible(true)]
    [System.Runtime.InteropServices.ClassInterfaceAttribute(System.Runtime.InteropServices.ClassInterfaceType.None)]
    public sealed class PluginFactory : IPluginFactory
    {
        public object InvokePluginFactory(IClient client)
        {
            // The client argument is unused, and each call builds a new server module.
            return new BomManagerFactoryServerModule();
        }
    }
}
