/*
 * Wraps a host navigator view that shows the engagement web page inside a host editor form. The
 * constructor captures the current theme and the portal, creates the navigator with an optional
 * offline template, then navigates at once, signing in when the portal already holds a session.
 * Every navigation goes through Navigate, which appends the lowercased theme as a query parameter.
 * Login and logout URLs are resolved relative to the start URI.
 */
using System;
using System.IO;
using Melnotro.Dxp.Classes.Utils;
using RT_ClientServerInterface;
using DXP;

namespace Melnotro.Designer.Engagement
{
    internal class Browser
    {
        private const string OfflineTemplateFilename = "index.html";

        private readonly Uri startPage;
        private readonly string themeID;
        private readonly INavigatorView navigator;
        private readonly IHTMLViewExternalForm html;
        private readonly IDXPMelnotroPortal portal;

        public IExternalForm Form { get; }

        public string Address => navigator.GetAddress();

        /// <summary>
        /// Opens a navigator with the offline page, and then the start page, signed in when the
        /// portal has a session.
        /// </summary>
        public Browser(Uri startPage)
        {
            this.startPage = startPage;
            themeID = GlobalVars.ClientApi?.GetCurrentThemeID();
            portal = GlobalVars.Client.GetDXPMelnotroPortal();
            navigator = GlobalVars.Client.GetNavigationSystem().CreateNavigatorView(GetInitialParameters());
            html = navigator.GetHTMLView();
            Form = html;
            OpenStartPage();
        }

        private string GetInitialParameters()
        {
            var offlineTemplateDirectory = Path.Combine(GlobalVars.ClientApi?.SpecialFolder_MelnotroSystem(),
                "NavPages",
                "Engagement",
                "Offline");

            if (!Directory.Exists(offlineTemplateDirectory))
            {
                return null;
            }

            // Looks for NavPages/Engagement/Offline/<theme>/index.html first and falls back to
            // Offline/index.html; if neither exists the navigator is created with null parameters.
            var offlineTemplate = Path.Combine(offlineTemplateDirectory, themeID, OfflineTemplateFilename);

            if (!File.Exists(offlineTemplate))
            {
                offlineTemplate = Path.Combine(offlineTemplateDirectory, OfflineTemplateFilename);

                if (!File.Exists(offlineTemplate)) 
                {
                    return null;
                }
            }

            ParameterList parameters = new ParameterList();

            parameters.AddParameter(
                "InternetOfflineTemplate",
                Parameter.EncodeValue(offlineTemplate));

            return parameters.ToString();
        }

        public void OpenExternal()
        {
            ProcessHelper.SafeStartProcess(Address);
        }

        public void LogIn()
        {
            var portalSessionHandle = portal.PortalSessionHandle();
            // No session handle means no one is signed in, so the page is left where it is.
            if (portalSessionHandle == null) return;
            LogIn(portalSessionHandle);
        }

        public void LogOut()
        {
            var address = new Uri(startPage, "logout");
            Navigate(address);
        }

        public void Close()
        {
            navigator.Close();
        }

        private void LogIn(string session)
        {
            var s = "login?sessionId=" + session;
            var address = new Uri(startPage, s);
            Navigate(address);
        }

        private void OpenStartPage()
        {
            var portalSessionHandle = portal.PortalSessionHandle();

            if (portalSessionHandle != null)
            {
                LogIn(portalSessionHandle);
            }
            else
            {
                Navigate(startPage);
            }
        }

        private void Navigate(Uri address)
        {
            html.NavigateTo(AddThemeParam(address).ToString());
        }

        private Uri AddThemeParam(Uri uri)
        {
            if (string.IsNullOrEmpty(themeID))
            {
                return uri;
            }

            var themeParam = "theme=" + themeID.ToLower();

            var builder = new UriBuilder(uri);

            if (string.IsNullOrEmpty(builder.Query))
            {
                builder.Query = themeParam;
            }
            else
            {
                // UriBuilder.Query returns the query with its leading '?', and the setter adds one
                // again, so it is stripped first to avoid a doubled '?'.
                builder.Query = builder.Query.TrimStart(new[] {'?'}) + "&" + themeParam;
            }

            return builder.Uri;
        }
    }
}
