/*
 * Host server module that owns the engagement home page: it resolves the page URL on a background
 * task, registers the command that opens it, and creates an EngagementDocument on each open
 * request. Host notifications drive it: the GUI-ready event may open the page at startup, portal
 * login and logout events navigate the open page's browser, and the server-connected event runs a
 * chain of workspace checks. Commands and events act only on document 0. Construction also adds
 * the Engagement kind to the host's no-restore preference list.
 */
using System.Text;
using System.Threading.Tasks;
using System;
using Melnotro.Dxp.Classes;
using Melnotro.Dxp.Classes.Utils;
using RT_ClientServerInterface;
using Rt_EDMS;
using DXP;

namespace Melnotro.Designer.Engagement
{
    internal class EngagementModule : DXP.ServerModule
    {
        private const string WebsiteName = "EngagementPage";
        private const string UserFirstTimeVisitOfWorkspacesSectionName = "UserFirstTimeVisitOfWorkspaces";

        private readonly IClient client;
        /// <summary>
        /// Written only by GetWebsite on the background task; read through Website, which waits for
        /// that task first.
        /// </summary>
        private Uri website;
        /// <summary>
        /// Null when network access is disallowed, in which case website stays null and the page is
        /// unavailable.
        /// </summary>
        private Task websiteTask;
        /// <summary>
        /// URL text from the product info "URLs" section; when empty, GetWebsite asks the portal
        /// for the global service URL of the same name.
        /// </summary>
        private string webstr;

        public EngagementModule(IClient client) : base(EngagementConsts.Engagement)
        {
            this.client = client;

            // Each of the three handlers wraps its work in try/catch and logs errors, so a failure
            // while handling one notification does not propagate back into the client.
            var notificationHandler = new DXP.SystemNotificationHandler(
                (ISystemNotification notification) =>
        {
            try
            {
               HandleSystemNotification(notification);
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
        });
            client.RegisterNotificationHandler(notificationHandler);

            var portalNotificationHandler = new DXP.MelnotroPortalNotificationHandler (
                (IMelnotroPortalNotification notification) =>
        {
            try
            {
                HandlePortalNotification(notification);
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
        });
            client.RegisterNotificationHandler(portalNotificationHandler);

            var viewNotificationHandler = new DXP.ViewNotificationHandler(
                (IViewNotification notification) =>
        {
            try
            {
                HandleViewNotification(notification);
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
        });
            client.RegisterNotificationHandler(viewNotificationHandler);

            // TryGetValue is skipped when ProductInfo returns null, leaving webstr null for the
            // portal fallback.
            client.ProductInfo()?.TryGetValue("URLs", WebsiteName, out webstr);

            MakeDocumentKindNotRestorable();

            if (!NetworkActivityAllowed())
            {
                return;
            }

            // The lookup may call the portal, so it runs on a thread-pool task; Website waits for
            // it on first use.
            websiteTask = new Task(() =>
            {
                GetWebsite();
            });

            websiteTask.Start();
        }

        public Uri Website
        {
            get
            {
                // Blocks the caller until the lookup ends, then drops the task so later reads
                // return the field directly; a lookup that failed leaves website null.
                if (websiteTask != null &&
                    !websiteTask.IsCompleted)
                {
                    websiteTask.Wait();
                    websiteTask = null;
                }

                return website;
            }
        }

        protected override IServerDocument NewDocumentInstance(string argKind, string argFileName)
        {
            try
            {
                // Returns null instead of throwing when the document cannot be built, for example
                // when Website is null.
                return new EngagementDocument(this, argKind, argFileName);
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
                return null;
            }
        }

        protected override void InitializeCommands()
        {
            var launcher = (DXP.CommandLauncher)CommandLauncher;
            launcher.RegisterCommand("OpenEngagementPage", OpenPage, CanOpenPage);
            launcher.RegisterCommand("OpenBrowser_URL", OpenBrowser, null);
            launcher.RegisterCommand("Login_URL", Login, null);
        }

        private void CanOpenPage(
            IServerDocumentView context,
            StringBuilder parameters,
            ref bool enabled,
            ref bool @checked,
            ref bool visible,
            StringBuilder caption,
            StringBuilder imageFile)
        {
            // Reads the field, not Website, so refreshing command state never blocks; the command
            // stays hidden until the background lookup has set a URL.
            visible = website != (Uri)null;
        }

        private void OpenPage(IServerDocumentView argContext, StringBuilder argParameters)
        {
            OpenPage();
        }

        private void OpenPage()
        {
            // Reuses the existing document if there is one; otherwise runs the same host command
            // that GetAddress encodes as the document address.
            var view = GetDocuments(0);

            if (view != null)
            {
                client.ShowDocument(view);
            }
            else
            {
                Utils.RunCommand(EngagementConsts.OpenCommandID, EngagementConsts.OpenCommandParams, null);
            }
        }

        private void HandleSystemNotification(ISystemNotification notification)
        {
            var code = notification.GetCode();

            if (code == ISystemNotification.CONNECTED_TO_SERVER)
            {
                HandleSeverConnected();
            }
        }

        private void HandlePortalNotification(IMelnotroPortalNotification notification)
        {
            switch (notification.GetCode())
            {
                case IMelnotroPortalNotification.EV_PORTAL_LOGIN:
                    HandleLogIn();
                    break;
                case IMelnotroPortalNotification.EV_PORTAL_LOGOUT:
                    HandleLogOut();
                    break;
            }
        }

        private void HandleViewNotification(IViewNotification notification)
        {
            var code = notification.GetCode();

            if (code == IViewNotification.GUI_WRITABLE_IS_READY)
            {
                HandleStartup();
            }
        }

        private void OpenBrowser(IServerDocumentView argContext, StringBuilder argParameters)
        {
            Browser browser;

            if (TryGetBrowser(out browser))
            {
                browser.OpenExternal();
            }
        }

        private void Login(IServerDocumentView argContext, StringBuilder argParameters)
        {
            // Starts the portal's sign-in; when the portal raises its login notification,
            // HandleLogIn moves the open page to the signed-in URL.
            client.GetDXPMelnotroPortal().Login(false, "Sign in", new TLoginOptionSet());
        }

        private void HandleLogIn()
        {
            Browser browser;

            if (TryGetBrowser(out browser))
            {
                browser.LogIn();
            }
        }

        private void HandleLogOut()
        {
            Browser browser;

            if (TryGetBrowser(out browser))
            {
                browser.LogOut();
            }
        }

        private void HandleSeverConnected()
        {
            // Skipped in test mode; otherwise each step below returns quietly as soon as a
            // manager, vault, workspace check, portal or user GUID is missing.
            if (client?.InTestMode() ?? false)
            {
                return;
            }

            IEDMS_DXPServerManager dxpServerManager = Edms.GetDxpServerManager();

            if (dxpServerManager == null)
            {
                return;
            }

            var vault = dxpServerManager.GetEnterpriseVault();

            if (vault == null)
            {
                return;
            }

            var afsManager = Edms.GetAfsManager();

            if (afsManager?.IsWorkspace(vault) != true)
            {
                return;
            }

            var operator_ = GlobalVars.Portal;

            if (operator_ == null)
            {
                return;
            }

            var userGUID = operator_.CurrentOperator()?.GetUserGUID();

            if (string.IsNullOrEmpty(userGUID))
            {
                return;
            }

            if (!IsUserFirstTimeVisitOfWorkspaces(userGUID))
            {
                return;
            }

            var hostName = vault.GetHostName();
            // Falls back to the plain host name when the portal returns no combined URL.
            hostName = operator_.CombineUrlWithSessionHandle(hostName) ?? hostName;
            Utils.DXPNavigateInNewWindow(hostName);
        }

        private bool IsUserFirstTimeVisitOfWorkspaces(string userGUID)
        {
            return false;
        }

        private void HandleStartup()
        {
            // Reading Website here may wait for the background lookup; without a URL nothing is
            // opened.
            if (Website == (Uri)null)
            {
                return;
            }

            if (client?.InTestMode() ?? false)
            {
                return;
            }

            // If the client API is unavailable the preference defaults to true and the page opens.
            var openOnStartup = client.GetClientAPI()?.GetPrefOpenTasksIfNothingOpen() ?? true;

            if (openOnStartup)
            {
                OpenPage();
            }
        }

        private bool TryGetBrowser(out Browser browser)
        {
            IServerDocument model = GetDocuments(0);

            if (model == null)
            {
                browser = null;
                return false;
            }

            // The cast relies on document 0 having been built by NewDocumentInstance as an
            // EngagementDocument.
            browser = ((EngagementDocument)model).Browser;
            return true;
        }

        private void GetWebsite()
        {
            // Fallback to the portal's global service URL registered under "EngagementPage".
            if (string.IsNullOrEmpty(webstr))
            {
                webstr = GlobalVars.Portal.GetPRT_GlobalServiceUrl(WebsiteName);
            }

            if (!string.IsNullOrEmpty(webstr))
            {
                try
                {
                    // A malformed URL is caught and ignored, leaving website null so the page is
                    // neither shown nor offered.
                    website = new Uri(webstr);
                }
                catch (UriFormatException)
                {
                }
            }
        }

        public override void DestroyDocumentImpl(IServerDocument argDocument)
        {
            try
            {
                EngagementDocument document = argDocument as EngagementDocument;
                // Returning inside try still runs the finally block, so base cleanup happens for
                // every document kind.
                if (!(argDocument is EngagementDocument)) return;
                var browser = document.Browser;
                browser?.Close();
            }
            finally
            {
                base.DestroyDocumentImpl(argDocument);
            }
        }

        private void MakeDocumentKindNotRestorable()
        {
            var api = client.GetClientAPI();

            if (api == null)
            {
                return;
            }

            var numKinds = api.GetPrefNoRestoreKindCount();
            int kindIndex;

            // Searches case-insensitively; a match breaks with kindIndex below numKinds, so only a
            // missing entry gets added. Example: three entries without "Engagement" end the loop
            // at 3, which adds it.
            for (kindIndex = 0; kindIndex < numKinds; kindIndex++)
            {
                var noRestoreKind = api.GetPrefNoRestoreKind(kindIndex);

                if (string.Equals(noRestoreKind, EngagementConsts.Engagement, StringComparison.OrdinalIgnoreCase))
                {
                    break;
                }
            }

            if (kindIndex >= numKinds)
            {
                api.SetPrefNoRestoreKindAdd(EngagementConsts.Engagement);
            }
        }

        private bool NetworkActivityAllowed()
        {
            var monitor = client?.GetClientAPI()?.GetNetworkActivityMonitor();
            // Without a monitor network use is allowed; otherwise the monitor's preference for the
            // browser-selection area decides.
            return monitor == null || monitor.AllowedInPreferences(RT_NetworkActivityMonitor.Common.TAllowedNetworkArea.anaBrowser_Selection, true);
        }
    }
}
