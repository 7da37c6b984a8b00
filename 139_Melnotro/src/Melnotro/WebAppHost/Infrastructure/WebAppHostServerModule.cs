/*
 * COM-visible server module that answers the host's requests for cookie managers, browser forms
 * and browser scenes. Each request first makes sure CefHelper has loaded and started CEF, then
 * passes the work to its factory. It also watches incoming notifications for the one that marks UI
 * initialization as complete and records that in CefHelper.
 */
using Melnotro.Dxp.Classes;
using Melnotro.WebAppHost.Helpers;
using System.Runtime.InteropServices;
using RT_ClientServerInterface;
using RT_WebAppHost;
using DXP;

namespace Melnotro.WebAppHost.Infrastructure
{
    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.None)]
    public class WebAppHostServerModule : ServerModule, IWebAppHostModule
    {
        public WebAppHostServerModule()
        :base ("WebAppHost")
        {
        }

        [return: MarshalAs(UnmanagedType.Interface)]
        public IWebCookieManager CreateCookieManager()
        {
            CefHelper.Initialize();
            return CefHelper.CefFactory.CreateCookieManager();
        }

         [return: MarshalAs(UnmanagedType.Interface)]
        public IExternalForm CreateSimpleBrowserForm([MarshalAs(UnmanagedType.Interface)][In] IWebSessionManager argWebSessionManager,[In] TBrowserOptions argOptions)
        {
            CefHelper.Initialize();
            // Each call builds a new cookie manager through CreateCookieManager, which runs
            // CefHelper.Initialize again; that second run does no further work.
            return CefHelper.CefFactory.CreateSimpleBrowserExternalForm(GlobalVars.Client, argWebSessionManager, CreateCookieManager(), argOptions);
        }

        public override void ReceiveNotification(INotification argNotification)
        {
            if(argNotification == null)
                return;

            IViewNotification viewNotification = argNotification as IViewNotification;

            // Notification code 17 sets the flag even before the factory exists, which is why the
            // factory call below is null-conditional.
            if(viewNotification != null && viewNotification.GetCode() == 17)
            {
                CefHelper.UIInitializationCompleted = true;
                CefHelper.CefFactory?.SetUiInitializationComplete(true);
            }

            // Releases the COM wrapper right away instead of waiting for garbage collection.
            if(Marshal.IsComObject(argNotification))
                Marshal.ReleaseComObject(argNotification);

            argNotification = null;
        }      

        public void CreateWebBrowserScene([In, MarshalAs(UnmanagedType.BStr)] string argSceneName, [MarshalAs(UnmanagedType.Interface)] out IExternalForm argScene, [MarshalAs(UnmanagedType.Interface)] out IExternalForm argSceneHeader, 
             [In, MarshalAs(UnmanagedType.BStr)] string argURL, [In, MarshalAs(UnmanagedType.BStr)] string argCaption, [In, MarshalAs(UnmanagedType.BStr)] string argSceneAddress
        )
        {
            CefHelper.Initialize();            
            argSceneHeader = CefHelper.CefFactory.CreateBrowserSceneHeaderExternalForm(argCaption, argSceneName);
            // argURL becomes the base address and argSceneAddress the scene address, and the scene
            // never uses a themed background.
            argScene = CefHelper.CefFactory.CreateBrowserSceneExternalForm(argSceneAddress, argURL, false);
        }

        protected override IServerDocument NewDocumentInstance(string argKind, string argFileName)
        {
            // No document kind is supported, so null is returned for every kind and file name.
            return null;
        }
    }
}
