/*
 * Exposes a COM-visible factory whose one method wraps the given client in a new comparison server
 * module and returns it as an object.
 */
namespace CSharpPlugin
{
    [System.Runtime.InteropServices.ComVisible(true)]
    [System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.None)]
    public class PluginFactory : RT_ClientServerInterface.IPluginFactory
    {
        public object InvokePluginFactory(RT_ClientServerInterface.IClient client)
        {
            return new Melnotro.Comparison.Server.ComparisonServerModule(client);
        }
    }
}
