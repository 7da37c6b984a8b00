/*
 * COM-visible entry point that starts logging under the "Engagement" name and returns a new
 * engagement module bound to the host client.
 */
using System;
using RT_ClientServerInterface;
using Melnotro.Dxp.Classes;
using Melnotro.Designer.Engagement;
using System.Runtime.InteropServices;

namespace CSharpPlugin
{
    [ComVisible(true),
        ClassInterface(ClassInterfaceType.None)]
    public class PluginFactory : IPluginFactory
    {
        public object InvokePluginFactory(IClient client)
        {
            try
            {
                Logger.Initialize("Engagement");
                return new EngagementModule(client);
            }
            catch (Exception ex)
            {
                Logger.Fatal(ex);
                // Failures are logged as fatal, then rethrown unchanged so the host still sees the
                // original exception and stack trace.
                throw;
            }
        }
    }

    public interface IPluginFactory
    {
        object InvokePluginFactory(IClient client);
    }    
}
