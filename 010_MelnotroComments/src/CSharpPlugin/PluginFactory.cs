/*
 * Sets up logging for the comments module and builds its server module around the given client. A
 * failure during setup is logged as fatal and then rethrown to the host.
 */
using System;
using System.Runtime.InteropServices;

namespace CSharpPlugin
{
  [ComVisible(true), ClassInterface(ClassInterfaceType.None)]
  public class PluginFactory : IPluginFactory
  {
    public object InvokePluginFactory(RT_ClientServerInterface.IClient client)
    {
      try
      {
        Melnotro.Dxp.Classes.Logger.Initialize("Comments");

        return new Melnotro.Comments.ServerModule.CommentsServerModule(client);
      }
      catch (Exception e)
      {
        Melnotro.Dxp.Classes.Logger.Fatal(e);
        throw;
      }
    }
  }
}
