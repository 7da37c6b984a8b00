/*
 * Runs when the host calls InvokePluginFactory with its client. It registers a GDI font provider
 * and builds the server module. It then publishes an InteractivePropertiesFactory, wired to the
 * module's dependency container, on the client under a string name, and returns the module.
 */
using System.Runtime.InteropServices;

using Melnotro.Controls.Wpf;
using Melnotro.Designer.InteractiveProperties.Server.Implementation;
using RT_ClientServerInterface;

namespace CSharpPlugin
{
  [ComVisibleAttribute(true)]
  [ClassInterface(ClassInterfaceType.None)]
  public class PluginFactory : IPluginFactory
  {        
    public object InvokePluginFactory(IClient client)
    {
      GDIFontProviderFactory.RegisterProvider(new Melnotro.Designer.InteractiveProperties.Server.GDIFontProvider());

      var module = new Melnotro.Designer.InteractiveProperties.Server.InteractivePropertiesServerModule();

      client.RegisterDotNetObjectInterface("InteractivePropertiesFactory", new InteractivePropertiesFactory(module.DependencyContainer));

      return module;
    }
  }
}
