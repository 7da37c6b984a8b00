/*
 * Hands the COM host a new PDNAnalyzerServerModule, bound to the calling client, on every call.
 * With ClassInterfaceType.None, COM sees only the interfaces the class implements.
 */
using RT_ClientServerInterface;

namespace CSharpPlugin
{
    [System.Runtime.InteropServices.ComVisible(true)]
    [System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.None)]
    public sealed class PluginFactory : IPluginFactory
    {
        public object InvokePluginFactory(IClient client)
        {
            return new PDNAnalyzerServerModule(client);
        }
    }
}
