/*
 * Loads the engagement module into a scripted plugin host and checks the commands it sends, the
 * documents it shows and the addresses its HTML view navigates to. Load scripts every host answer
 * the module reads, records ShowDocument and NavigateTo calls into lists, and then loads the
 * module assembly from the test output folder. Tests run host commands and portal notifications
 * and compare the recorded lists.
 */
using System;
using System.Collections.Generic;
using System.IO;
using DXP;
using Host;
using Interop;
using RT_ClientServerInterface;
using RT_NetworkActivityMonitor;
using Xunit;

namespace Workspace.Tests
{
    public class EngagementModuleTests
    {
        private sealed class PortalNotification : IMelnotroPortalNotification
        {
            private readonly int code;
            public PortalNotification(int code) => this.code = code;
            public int GetCode() => code;
        }

        /// <summary>
        /// xUnit makes a new instance per test, so each test starts with a fresh host and empty
        /// lists.
        /// </summary>
        private readonly PluginHost host = new PluginHost();
        private readonly List<string> navigated = new List<string>();
        private readonly List<IServerDocument> shown = new List<IServerDocument>();
        private readonly IDXPMelnotroPortal portal = HostObject.Create<IDXPMelnotroPortal>();
        private string sessionHandle;

        private ServerModule Load(bool networkAllowed)
        {
            IClientAPI_Interface api = host.Client.GetClientAPI();
            HostObject.Answer(api.GetNetworkActivityMonitor(), "AllowedInPreferences", networkAllowed);
            HostObject.Answer(api, "GetCurrentThemeID", "Dark");
            // Only the EngagementPage service has an address; the theme id Dark shows up
            // lowercased as the theme query in each navigation.
            HostObject.Answer(GlobalVars.Portal, "GetPRT_GlobalServiceUrl", args => (string)args[0] == "EngagementPage" ? "http://127.0.0.1:8080/home/" : "");
            HostObject.Answer(host.Client, "ShowDocument", args => { shown.Add((IServerDocument)args[0]); return null; });
            HostObject.Answer(host.Client, "GetDXPMelnotroPortal", portal);
            // The lambda reads sessionHandle when called, so a test can set it after Load and
            // before a login notification.
            HostObject.Answer(portal, "PortalSessionHandle", args => sessionHandle);
            var html = HostObject.Create<IHTMLViewExternalForm>();
            HostObject.Answer(html, "NavigateTo", args => { navigated.Add((string)args[0]); return null; });
            var navigator = HostObject.Create<INavigatorView>();
            HostObject.Answer(navigator, "GetHTMLView", html);
            HostObject.Answer(host.Client.GetNavigationSystem(), "CreateNavigatorView", navigator);
            return (ServerModule)host.Load(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "083_Melnotro.dll"));
        }

        [Fact]
        public void OpenEngagementPageMakesTheDocumentOnceAndShowsIt()
        {
            ServerModule module = Load(networkAllowed: true);
            Assert.Equal("Engagement", module.ModuleName);

            host.Run("Engagement:OpenEngagementPage");
            // The first run sends one object-open command to the workspace manager and shows a
            // document, the same one the module lists as its first.
            Assert.Equal(new[] { "WorkspaceManager:OpenObject(ObjectKind=NewAnything|Kind=Engagement)" }, host.Sent);
            IServerDocument document = Assert.Single(shown);
            Assert.Same(document, module.GetDocuments(0));
            Assert.Equal(new[] { "http://127.0.0.1:8080/home/?theme=dark" }, navigated);

            // A second run sends nothing new and shows the same document again.
            host.Run("Engagement:OpenEngagementPage");
            Assert.Single(host.Sent);
            Assert.Equal(new[] { document, document }, shown);
        }

        [Fact]
        public void PortalLoginAndLogoutNavigateThePageWithSessionAndTheme()
        {
            Load(networkAllowed: true);
            host.Run("Engagement:OpenEngagementPage");

            sessionHandle = "S1";
            // Login navigates to a login path under the page address with the session id before
            // the theme; logout adds only the theme.
            host.Notify(new PortalNotification(IMelnotroPortalNotification.EV_PORTAL_LOGIN));
            host.Notify(new PortalNotification(IMelnotroPortalNotification.EV_PORTAL_LOGOUT));

            Assert.Equal(new[]
            {
                "http://127.0.0.1:8080/home/?theme=dark",
                "http://127.0.0.1:8080/home/login?sessionId=S1&theme=dark",
                "http://127.0.0.1:8080/home/logout?theme=dark"
            }, navigated);
        }

        [Fact]
        public void WithoutBrowserNetworkNoPageIsMadeAndTheKindIsStillNotRestored()
        {
            var added = new List<string>();
            // The answer is scripted before Load so every call the module makes to it is recorded.
            HostObject.Answer(host.Client.GetClientAPI(), "SetPrefNoRestoreKindAdd", args => { added.Add((string)args[0]); return null; });
            Load(networkAllowed: false);

            host.Run("Engagement:OpenEngagementPage");

            Assert.Empty(shown);
            Assert.Empty(navigated);
            Assert.Equal(new[] { "Engagement" }, added);
        }

        [Fact]
        public void KindAlreadyInNoRestoreListIsNotAddedAgain()
        {
            var added = new List<string>();
            IClientAPI_Interface api = host.Client.GetClientAPI();
            HostObject.Answer(api, "GetPrefNoRestoreKindCount", 2);
            // The existing entry sits at index 1 in upper case, so the module has to look past
            // index 0 and compare without regard to case to find it and skip the add.
            HostObject.Answer(api, "GetPrefNoRestoreKind", args => (int)args[0] == 1 ? "ENGAGEMENT" : "Other");
            HostObject.Answer(api, "SetPrefNoRestoreKindAdd", args => { added.Add((string)args[0]); return null; });
            Load(networkAllowed: false);
            Assert.Empty(added);
        }

        [Fact]
        public void LoginCommandAsksThePortalToSignIn()
        {
            var logins = new List<string>();
            Load(networkAllowed: false);
            // Scripted after Load: the portal is asked only when the command runs, and its first
            // argument prints as False.
            HostObject.Answer(portal, "Login", args => { logins.Add($"{args[0]} {args[1]}"); return null; });

            host.Run("Engagement:Login_URL");

            Assert.Equal(new[] { "False Sign in" }, logins);
        }
    }
}
