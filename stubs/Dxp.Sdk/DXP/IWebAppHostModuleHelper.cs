// Stand-in for the host SDK's DXP.IWebAppHostModuleHelper: calls on the web host module.
using System.Linq;

namespace DXP
{
    public static class IWebAppHostModuleHelper
    {
        /// <summary>The module takes one browser option; the set holds the one the caller asks for.</summary>
        public static RT_ClientServerInterface.IExternalForm CreateSimpleBrowserForm(RT_WebAppHost.IWebAppHostModule module, RT_WebAppHost.IWebSessionManager sessionManager, RT_WebAppHost.TBrowserOptionsSet options) =>
            module?.CreateSimpleBrowserForm(sessionManager, options.GetValues().FirstOrDefault());
    }
}
