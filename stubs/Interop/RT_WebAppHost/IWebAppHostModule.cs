// Stand-in for the host's interop interface RT_WebAppHost.IWebAppHostModule.
namespace RT_WebAppHost
{
    public interface IWebAppHostModule
    {
        IWebCookieManager CreateCookieManager();
        RT_ClientServerInterface.IExternalForm CreateSimpleBrowserForm(IWebSessionManager argWebSessionManager, TBrowserOptions argOptions);
        void CreateWebBrowserScene(string argSceneName, out RT_ClientServerInterface.IExternalForm argScene, out RT_ClientServerInterface.IExternalForm argSceneHeader, string argURL, string argCaption, string argSceneAddress);
    }
}
