/*
 * Entry point the host calls through COM: it starts logging, loads the CEF wrapper, gives it the
 * client's navigation system and returns a new WebAppHostServerModule.
 */
using System;
using System.Runtime.InteropServices;
using Melnotro.Dxp.Classes;
using Melnotro.WebAppHost.Helpers;
using Melnotro.WebAppHost.Infrastructure;
using RT_ClientServerInterface;
using RT_WebAppHost;

namespace CSharpPlugin
{
    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.None)]
    public class PluginFactory
    {
        public object InvokePluginFactory(IClient client)
        {
            try
            {
                Logger.Initialize("WebAppHost");
                CefHelper.InitializeCefLibrary();
                CefHelper.CefFactory.InitNavigationProvider(client.GetNavigationSystem());

                return new WebAppHostServerModule();
            }
            catch (Exception e)
            {
                Logger.Fatal(e, null);
                // After a fatal log entry the exception is rethrown, so the caller still sees the
                // failure.
                throw;
            }
        }
    }
}
