/*
 * Entry point the host calls through COM: it sets up logging under the "DesignReuse" name, then
 * builds and returns the Design Reuse server module for the given client.
 */
using System;
using System.Runtime.InteropServices;
using Melnotro.DesignReuse.ServerModule;
using Melnotro.Dxp.Classes;
using RT_ClientServerInterface;

namespace CSharpPlugin
{
    public interface IPluginFactory
    {
        object InvokePluginFactory(IClient client);
    }

    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.None)]
    public class PluginFactory : IPluginFactory
    {
        public object InvokePluginFactory(IClient client)
        {
            try
            {
                Logger.Initialize("DesignReuse");
                return new DesignReuseServerModule(client);
            }
            catch (Exception ex)
            {
                // Logs the failure before rethrowing it unchanged, so the host still sees the
                // original exception.
                Logger.Fatal(ex);
                throw;
            }
        }
    }
}
