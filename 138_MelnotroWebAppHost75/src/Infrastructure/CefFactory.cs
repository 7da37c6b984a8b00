/*
 * Supplies the web host with the pieces built on browser engine version 75: forms for browser
 * scenes, scene headers and simple browsing, a cookie manager, and engine start-up. It also holds
 * two values that callers set and read back: whether UI initialisation has finished and which
 * navigation system is in use. InitializeCef starts CefSharp with default settings; CefSharp
 * allows this only once per process and needs it before any browser is created.
 */
using CefSharp;
using Melnotro.WebAppHost.Infrastructure;
using Melnotro.WebAppHost.V2;
using Melnotro.WebAppHost75.Forms;
using RT_ClientServerInterface;
using RT_WebAppHost;

namespace Melnotro.WebAppHost75.Infrastructure
{
    /// <summary>
    /// The engine version 75 behind the web host module; CefHelper creates it by name.
    /// </summary>
    public class CefFactory : ICefFactory
    {
        public bool UiInitializationComplete { get; private set; }

        public INavigationSystem NavigationSystem { get; private set; }

        public IExternalForm CreateBrowserSceneExternalForm(string sceneAddress, string baseAddress, bool useThemedBackground)
        {
            return new BrowserSceneExternalForm(sceneAddress, baseAddress, useThemedBackground);
        }

        public IExternalForm CreateBrowserSceneHeaderExternalForm(string sceneCaption, string sceneName)
        {
            return new BrowserSceneHeaderExternalForm(sceneCaption, sceneName);
        }

        public IWebCookieManager CreateCookieManager()
        {
            return new CookieManager();
        }

        public IExternalForm CreateSimpleBrowserExternalForm(RT_ClientServerInterface.IClient client, IWebSessionManager webSessionManager, IWebCookieManager cookieManager, TBrowserOptions browserOptions)
        {
            return new HTMLViewExternalForm(false);
        }

        public void InitializeCef()
        {
            Cef.Initialize(new CefSettings());
        }

        public void SetUiInitializationComplete(bool value)
        {
            UiInitializationComplete = value;
        }

        public void InitNavigationProvider(INavigationSystem navigationSystem)
        {
            NavigationSystem = navigationSystem;
        }
    }
}
