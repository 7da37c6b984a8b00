/*
 * Hosts an embedded browser page that shows a project's history, along with shared plugin
 * constants and a logger factory. The constructor creates the browser form through the
 * "WebAppHost" server module and hooks its location-change and JavaScript-message events.
 * Navigation builds the URL from ProjectInfo, the document path and a one-shot compare mode,
 * stores the session ID in a cookie, and then defers the actual load to the dispatcher.
 * ApplySettings and OnConnectionChanged navigate again when the settings change or the project
 * becomes connected. IsLoading stays true from each navigation until the page reports a location
 * change.
 */
using Melnotro.Controls.Wpf;
using ProjectHistory.Connection;
using ProjectHistory.Utility;
using DXP;
using System;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;

namespace ProjectHistory
{
    public class BrowserViewModel : NotifyPropertyChangedBase, IDisposable
    {
        /// <summary>
        /// Cookie name under which the interactor's session ID is written for the history server's
        /// origin before each navigation.
        /// </summary>
        private const string SessionCookie = "ALU_SID_1";

        private static readonly ILogger log = LoggerManager.GetLogger();

        private readonly X2Interactor interactor;
        /// <summary>
        /// The factory uses the VaultGuid from the constructor's projectInfo, runs on the first
        /// read of ProjectServerConnection, and its result is reused after that.
        /// </summary>
        private readonly Lazy<WorkspaceConnectionViewModel> connectionViewModelLazy;

        private string documentPath;
        /// <summary>
        /// Used once: the next navigation appends it and then clears it, so later navigations drop
        /// the comparison.
        /// </summary>
        private string compareMode;

        private bool isLoading;

        public BrowserViewModel(ProjectInfo projectInfo, string documentPath, string compareMode, X2Interactor interactor)
        {
            ProjectInfo = projectInfo;

            this.documentPath = documentPath;
            this.compareMode = compareMode;
            this.interactor = interactor;

            connectionViewModelLazy = new Lazy<WorkspaceConnectionViewModel>(
                () => WorkspaceConnectionViewModel.ForServerIfAvailable(projectInfo.VaultGuid));

            NavigateToProjectHistoryCommand = new SimpleCommand(NavigateToProjectHistoryCommandExecute);

            // Process messages from JavaScript
            var browserOptions = new TBrowserOptionsSet(new[] { TBrowserOptions.WebKit });
            // If the module is missing, Browser ends up null, and every later browser call uses ?.
            // so it does nothing.
            var webAppHost = DXP.IClientHelper.GetServerModuleByName(DXP.GlobalVars.Client, "WebAppHost") as IWebAppHostModule;
            IExternalForm browserForm = webAppHost == null
                ? null
                : IWebAppHostModuleHelper.CreateSimpleBrowserForm(webAppHost, (IWebSessionManager)null, browserOptions);
            Browser = (IHTMLViewExternalForm)browserForm;
            var browserEvents = (IHTMLViewWithEvents)Browser;
            browserEvents?.SetOnLocationChange(new HTMLViewLocationChangeEvent(OnLocationChanged));
            browserEvents?.SetOnJavascriptMessageReceived(new HTMLViewJavascriptMessageReceivedEvent(OnJavascriptMessageReceived));

            // Cleared only by OnLocationChanged, so the loading state shows until the first page
            // reports in.
            IsLoading = true;
        }

        public ProjectInfo ProjectInfo { get; private set; }

        public ICommand NavigateToProjectHistoryCommand { get; }

        public IHTMLViewExternalForm Browser { get; }

        /// <summary>
        /// Null when Browser is null; the direct cast throws if a non-null Browser does not
        /// implement ICookieSetter.
        /// </summary>
        private ICookieSetter CookieSetter => (ICookieSetter)Browser;

        public bool IsLoading
        {
            get
            {
                return isLoading;
            }
            private set
            {
                Set(ref isLoading, value);
            }
        }

        public bool IsConnected => ProjectInfo.IsConnected;

        public bool IsLoggedIn => interactor.IsLoggedIn;

        public WorkspaceConnectionViewModel ProjectServerConnection => connectionViewModelLazy.Value;

        private void NavigateToProjectHistoryCommandExecute()
        {
            string historyUrl = ProjectInfo.ProjectHistoryUrl;
            // With no history URL, nothing is loaded and IsLoading keeps its current value.
            if (string.IsNullOrEmpty(historyUrl))
            {
                return;
            }

            // Always show history for document if it's not empty
            // document can be an empty string for unsaved schematic or PCB
            if (!string.IsNullOrEmpty(documentPath))
            {
                // Appends with '&', so the history URL must already carry a query. Example:
                // "C:\P\A.PcbDoc" becomes "&filePath=C%3A%5CP%5CA.PcbDoc".
                historyUrl += "&filePath=" + Uri.EscapeDataString(documentPath);
            }
            else if (ProjectInfo.CanShowLocalChanges)
            {
                // local changes flag is ignored when filePath is specified
                historyUrl += "&localChanges=true";
            }

            if (!string.IsNullOrEmpty(compareMode))
            {
                // Appended without escaping, then cleared so a later navigation, such as one after
                // a reconnect, does not repeat the comparison.
                historyUrl += "&compareMode=" + compareMode;
                compareMode = null;
            }

            log.Info($"Navigating to '{historyUrl}...'");
            IsLoading = true;

            // Workspace Manager server does not take the session ID in parameter,
            // so we have to store session ID in HTTP cookies to keep the Manager logged-in.
            long sessionTimeout = (long)(DateTime.UtcNow.Subtract(new DateTime(1970, 1, 1)) + TimeSpan.FromDays(1)).TotalSeconds;
            UriBuilder clientUri = new UriBuilder(historyUrl) { Path = string.Empty, Query = string.Empty, Fragment = string.Empty };
            // The cookie must be set before NavigateTo runs, and the dispatcher deferral below
            // guarantees this order.
            CookieSetter?.SetCookie(clientUri.Uri.AbsoluteUri, SessionCookie, interactor.GetSessionId(), false, false, true, sessionTimeout);

            // Delay the load to avoid interference with opening the document form
            Dispatcher.CurrentDispatcher.InvokeAsync(() =>
            {
                // Using SetUrl() activates browser too, resulting in document form hidden away
                Browser?.NavigateTo(historyUrl);
            }, DispatcherPriority.Loaded);
        }

        /// <summary>
        /// Each value changes only when it differs case-insensitively, and null and "" count as
        /// equal. Example: "a.SchDoc" replacing "A.SCHDOC" does not navigate. When both values
        /// change, navigation still happens only once.
        /// </summary>
        public void ApplySettings(string documentPath, string compareMode)
        {
            bool navigate = false;
            if (!(string.IsNullOrEmpty(this.documentPath) && string.IsNullOrEmpty(documentPath)))
            {
                if (!string.Equals(this.documentPath, documentPath, StringComparison.OrdinalIgnoreCase))
                {
                    this.documentPath = documentPath;
                    navigate = true;
                }
            }
            if (!(string.IsNullOrEmpty(this.compareMode) && string.IsNullOrEmpty(compareMode)))
            {
                if (!string.Equals(this.compareMode, compareMode, StringComparison.OrdinalIgnoreCase))
                {
                    this.compareMode = compareMode;
                    navigate = true;
                }
            }

            if (navigate)
            {
                NavigateToProjectHistoryCommand.Execute(null);
            }
        }

        /// <summary>
        /// The connection flag is read before ProjectInfo is replaced, so navigation runs only on a
        /// false-to-true change and not on every refresh.
        /// </summary>
        public void OnConnectionChanged()
        {
            // After connect from completely disconnected state
            // navigate to the project history for the first document.
            bool wasConnected = ProjectInfo.IsConnected;

            // Rebuild project history URL
            ProjectInfo = interactor.GetProjectInfoByPath(ProjectInfo.Path);

            if (ProjectInfo.IsConnected && !wasConnected)
            {
                NavigateToProjectHistoryCommand.Execute(null);
            }

            // Raised after ProjectInfo is replaced so that bindings read the new values.
            OnPropertyChanged(nameof(IsLoggedIn));
            OnPropertyChanged(nameof(IsConnected));
            OnPropertyChanged(nameof(ProjectServerConnection));
        }

        /// <summary>
        /// Any location change ends the loading state; the new location itself is ignored.
        /// </summary>
        void OnLocationChanged(string argNewLocation)
        {
            log.Debug($"Page '{ProjectInfo.ProjectHistoryUrl}' loaded");
            IsLoading = false;
        }

        /// <summary>
        /// Answers only the "GetLocalChangesData" request, matched case-insensitively. Any other
        /// type returns jaNone with empty name and data. A match tells the page to run its
        /// "Callback" function with the local-changes info.
        /// </summary>
        private void OnJavascriptMessageReceived(string type, out TJavascriptAction action, out string name, out string data)
        {
            action = TJavascriptAction.jaNone;
            name = string.Empty;
            data = string.Empty;
            if (string.IsNullOrEmpty(type) || !type.Equals("GetLocalChangesData", StringComparison.OrdinalIgnoreCase))
            {
                return;
            }

            action = TJavascriptAction.jaExecuteCallback;
            name = "Callback";
            string localChanges = string.Empty;

            // Invoke blocks until the interactor call finishes on the application dispatcher, so
            // data is filled in before the out values go back to the page.
            System.Windows.Application.Current.Dispatcher.Invoke(() => localChanges = interactor.GetProjectLocalChangesInfo(ProjectInfo.ManagedProjectGuid));
            data = localChanges;
        }

        /// <summary>
        /// Releases the browser only when it implements IDisposable; event handlers are not
        /// unhooked here.
        /// </summary>
        public void Dispose()
        {
            (Browser as IDisposable)?.Dispose();
        }
    }

    /// <summary>
    /// Plugin names, URL command names and query parameter names shared across the plugin.
    /// </summary>
    public static class Constants
    {
        public const string PluginNameProjectHistory = "ProjectHistory";
        public const string PluginNameVersionControl = "VersionControl";
        public const string PluginNameWorkspaceManager = "WorkspaceManager";

        /// <summary>
        /// Each entry is "Plugin:Command", for example "ProjectHistory:OpenProjectRevision_URL".
        /// The const fields it uses are compile-time values, so their later declaration does not
        /// matter.
        /// </summary>
        internal static string[] AvailableCommands { get; } =
        {
            // ProjectHistory commands
            $"{PluginNameProjectHistory}:{OpenProjectRevisionUrlCommand}",
            $"{PluginNameProjectHistory}:{OpenProjectCopyUrlCommand}",
            // VersionControl commands
            $"{PluginNameVersionControl}:{AddProjectUrlCommand}",
            // WorkspaceManager commands
            $"{PluginNameWorkspaceManager}:{MigrateToA365VCSUrlCommand}",
            $"{PluginNameWorkspaceManager}:{CloneProjectUrlCommand}"
        };

        public const string ShowProjectHistoryCommand = "ShowProjectHistory";
        public const string ShowProjectHistoryUrlCommand = "ShowProjectHistory_URL";
        public const string OpenProjectRevisionUrlCommand = "OpenProjectRevision_URL";
        public const string OpenProjectCopyUrlCommand = "OpenProjectCopy_URL";
        public const string AddProjectUrlCommand = "AddProject_URL";
        public const string CloneProjectUrlCommand = "CloneProject_URL";
        public const string MigrateToA365VCSUrlCommand = "MigrateToA365VCS_URL";
        public const string CompareLocalSCHUrlCommand = "CompareLocalSCH_URL";
        public const string CompareLocalPCBUrlCommand = "CompareLocalPCB_URL";
        public const string CompareLocalBOMUrlCommand = "CompareLocalBOM_URL";

        public const string VaultGuidParameter = "VaultGUID";
        public const string ProjectGuidParameter = "ProjectGUID";
        // Specify target move for branching
        public const string BaseRevisionTypeParameter = "BaseRevisionType";
        
        /// <summary>
        /// Possible values for BaseRevisionTypeParameter.
        /// </summary>
        public const string BaseRevisionTypeValueLastCommit = "LastCommit";
        public const string BaseRevisionTypeValueLastRelease = "LastRelease";
        public const string BaseRevisionTypeValueTargetCommit = "TargetCommit";
        public const string BaseRevisionTypeValueTargetRelease = "TargetRelease";


        public const string VcsRevisionParameter = "vcsRevision";
        public const string RevisionGuidParameter = "revisionGuids";
        public const string RevisionIdParameter = "RevisionId";
        public const string RevNameParameter = "revName";

        public const string DocKindVirtualBOM = "VirtualBOM";

        /// <summary>
        /// Names of the PCB document types used as defaults.
        /// </summary>
        internal static class DefaultPCBTypes
        {
            public const string PCB = "PCB";
            public const string MultiBoardAssembly = "MultiBoardAssembly";
        }

        public const string DocumentKind = "ProjectHistory";
        public const string ProjectsServiceUI = "PROJECTSUI";
    }

    public static class LoggerManager
    {
        /// <summary>
        /// Each call asks the client's log manager for a new logger tagged with the ProjectHistory
        /// plugin name; BrowserViewModel calls it once for its static field.
        /// </summary>
        public static ILogger GetLogger()
        {
            return ILogManagerHelper.CreateLogger(IClientAPI_InterfaceHelper.GetLogManager(IClientHelper.GetClientAPI(DXP.GlobalVars.Client)), Constants.PluginNameProjectHistory);
        }
    }
}
