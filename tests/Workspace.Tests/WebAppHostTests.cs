/*
 * Loads the web app host plugin into a PluginHost and checks how a browser scene turns navigation
 * targets into addresses and captions. Load scripts the navigation system so
 * ParseDestinationString copies its first argument into the out parameter at index 3. It then
 * loads the plugin assembly from the test's base directory. Relative targets are appended to the
 * scene's destination prefix. Http or https targets are kept as given unless they fall under the
 * scene's base address.
 */
using System;
using System.IO;
using Host;
using Interop;
using Melnotro.WebAppHost75.Forms;
using RT_ClientServerInterface;
using RT_WebAppHost;
using Xunit;

namespace Workspace.Tests
{
    public class WebAppHostTests
    {
        private const string BaseAddress = "http://127.0.0.1:9000/app/";

        private static IWebAppHostModule Load()
        {
            var host = new PluginHost();
            // The host's navigation system hands the destination part of a process destination back.
            HostObject.Answer(host.Client.GetNavigationSystem(), "ParseDestinationString", args => { args[3] = args[0]; return null; });
            return (IWebAppHostModule)host.Load(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "139_Melnotro.dll"));
        }

        [Fact]
        public void SceneResolvesRelativeTargetsAgainstItsBaseAndKeepsAbsoluteOnes()
        {
            IWebAppHostModule module = Load();
            // The fourth argument is the base address that targets are compared with; the last is
            // the prefix that relative targets are appended to.
            module.CreateWebBrowserScene("Parts", out IExternalForm scene, out IExternalForm header, BaseAddress, "Parts", "DXPScene://Parts/");
            var browser = (BrowserSceneExternalForm)scene;
            Assert.Equal("Parts", ((BrowserSceneHeaderExternalForm)header).GetCaption());

            browser.NavigateTo("items/5?rev=2");
            Assert.Equal("DXPScene://Parts/items/5?rev=2", browser.GetAddress());
            // The caption shows the relative target as navigated.
            Assert.Equal("items/5?rev=2", browser.GetCaption());

            browser.NavigateTo("https://www.example.org/p");
            Assert.Equal("https://www.example.org/p", browser.GetAddress());
            Assert.Equal("https://www.example.org/p", browser.GetCaption());

            // Only http and https targets count as absolute; another scheme is put under the base.
            browser.NavigateTo("mailto:x");
            Assert.Equal("DXPScene://Parts/mailto:x", browser.GetAddress());
        }

        [Fact]
        public void AddressUnderBaseWithWwwHostIsStillRelative()
        {
            IWebAppHostModule module = Load();
            module.CreateWebBrowserScene("Home", out IExternalForm scene, out _, "https://example.org/", "Home", "DXPScene://Home/");
            var browser = (BrowserSceneExternalForm)scene;

            // This differs from the base only by a www host prefix, yet counts as under the base.
            // Only the path after the base, news, is appended to the prefix and used as the
            // caption.
            browser.NavigateTo("https://www.example.org/news");
            Assert.Equal("DXPScene://Home/news", browser.GetAddress());
            Assert.Equal("news", browser.GetCaption());
        }
    }
}
