/*
 * Operations that each version-specific CefFactory loaded by CefHelper must provide: starting CEF,
 * tracking UI readiness and navigation, and building the cookie managers and browser forms that
 * WebAppHostServerModule hands to the host.
 */
using RT_ClientServerInterface;
using RT_WebAppHost;
using DXP;

namespace Melnotro.WebAppHost.Infrastructure
{
    public interface ICefFactory
    {
        IExternalForm CreateBrowserSceneExternalForm(string sceneAddress, string baseAddress, bool useThemedBackground);
        IExternalForm CreateBrowserSceneHeaderExternalForm(string sceneCaption, string sceneName);
        IWebCookieManager CreateCookieManager();
        IExternalForm CreateSimpleBrowserExternalForm(IClient client, IWebSessionManager webSessionManager, IWebCookieManager cookieManager, TBrowserOptions browserOptions);
        void InitializeCef();
        void SetUiInitializationComplete(bool value);
        void InitNavigationProvider(INavigationSystem navigationSystem);
    }
}
