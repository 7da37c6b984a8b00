/*
 * COM-visible entry point whose only job is to hand the host client to a new
 * VariantManagerServerModule and return it.
 */
using Melnotro.VariantManager;
using RT_ClientServerInterface;
using System.Runtime.InteropServices;

namespace CSharpPlugin
{
    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.None)]
    public class PluginFactory : IPluginFactory
    {
        public object InvokePluginFactory(IClient client)
        {
            return new VariantManagerServerModule(client);
        }
    }
}
