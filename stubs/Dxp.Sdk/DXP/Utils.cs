// Stand-in for the host SDK's DXP.Utils: message boxes are written to the error stream.
using System;
using System.Linq;
using System.Text;
using RT_ClientServerInterface;

namespace DXP
{
    public static class Utils
    {
        public static Rt_EDMS.IEDMS_DXPServerManager GetDXPServerManager() => EDP.Utils.GetDXPServerManager();

        /// <summary>Whether the file is there; an empty name is not.</summary>
        public static bool FileExists(string fileName) => !string.IsNullOrEmpty(fileName) && System.IO.File.Exists(fileName);

        /// <summary>The host's program folder, ending with a separator.</summary>
        public static string MelnotroSystemPath => EDP.Utils.MelnotroSystemPath;

        /// <summary>Sets Name=Value in a "|"-separated parameter string, replacing the value a name already has.</summary>
        public static void SetParamterValue(ref string parameters, string name, string value)
        {
            var entries = (parameters ?? string.Empty).Split(new[] { '|' }, StringSplitOptions.RemoveEmptyEntries)
                .Where(e => !e.Split('=')[0].Equals(name, StringComparison.OrdinalIgnoreCase)).ToList();
            entries.Add($"{name}={value}");
            parameters = string.Join("|", entries);
        }

        /// <summary>Runs "Server:Command" with the parameters in the loaded server module of that name; a server that is not loaded gets it through the host.</summary>
        public static void MessageRouterSendCommandToModule(string process, ref string parameters, IServerDocumentView view)
        {
            var parts = process.Split(':');
            var client = GlobalVars.Client;
            for (int i = 0; i < (client?.GetCount() ?? 0); i++)
            {
                if (client.GetServerModule(i) is ServerModule module && module.ModuleName.Equals(parts[0], StringComparison.OrdinalIgnoreCase))
                {
                    var builder = new StringBuilder(parameters);
                    module.CommandLauncher.LaunchCommand(parts[1], view, builder);
                    parameters = builder.ToString();
                    return;
                }
            }

            RunCommand(process, parameters, view);
        }

        public static void MessageRouterSendCommandToModule(string process, StringBuilder parameters, IServerDocumentView view)
        {
            string value = parameters.ToString();
            MessageRouterSendCommandToModule(process, ref value, view);
            parameters.Clear().Append(value);
        }

        public static void MessageRouterSendCommandToModule(string process, string parameters, IServerDocumentView view = null)
        {
            MessageRouterSendCommandToModule(process, ref parameters, view);
        }

        /// <summary>The stand-in host keeps one options store, so the flag chooses nothing here.</summary>
        public static IOptionsReader ServerOptionsReader(string serverName, bool allUsers) => ServerOptionsReader(serverName);

        /// <summary>The reader of a server's options in the host's options store.</summary>
        public static IOptionsReader ServerOptionsReader(string serverName) => GlobalVars.Client?.GetOptionsManager()?.GetOptionsReader(serverName, string.Empty);

        /// <summary>The stand-in host keeps one options store, so the flag chooses nothing here.</summary>
        public static IOptionsWriter ServerOptionsWriter(string serverName, bool allUsers) => ServerOptionsWriter(serverName);

        /// <summary>The writer of a server's options in the host's options store.</summary>
        public static IOptionsWriter ServerOptionsWriter(string serverName) => GlobalVars.Client?.GetOptionsManager()?.GetOptionsWriter(serverName);

        /// <summary>The host's main window; the stand-in has none.</summary>
        public static System.IntPtr MessageRouterGetStateMainWindowHandle() => System.IntPtr.Zero;

        // The stand-in host shows no panels.
        public static bool IsPropertiesPanelOpen() => false;

        /// <summary>The host's status-bar progress; the stand-in has no status bar.</summary>
        public static void PercentInit(string text, int count)
        {
        }

        public static void PercentUpdate()
        {
        }

        public static void PercentUpdateByNumber(int steps)
        {
        }

        public static void PercentFinish()
        {
        }

        /// <summary>The host's status-bar text in the given pane; the stand-in has no status bar.</summary>
        public static void StatusBarSetState(int pane, string text)
        {
        }

        /// <summary>The host opens its web sign-up page; the stand-in has no browser, so nothing opens.</summary>
        /// <summary>The host opens the file or address in its own viewer; the stand-in has none, so nothing opens.</summary>
        public static void DXPNavigateTo(string address)
        {
        }

        public static void OpenA365Register()
        {
        }

        /// <summary>The host opens a help page of its web site; the stand-in has no browser, so nothing opens.</summary>
        public static void OpenA365LearnMorePage(string path, string tag)
        {
        }

        public static void ShowWarning(string message, string caption = "")
        {
            Console.Error.WriteLine($"Warning: {caption} {message}".Replace("  ", " "));
        }

        public static void ShowInfo(string message, string caption = "")
        {
            Console.Error.WriteLine($"Information: {caption} {message}".Replace("  ", " "));
        }

        /// <summary>The host opens its Messages panel; the stand-in host shows no panels.</summary>
        public static void ShowMessagePanel()
        {
        }

        public static void ShowMessage(string message)
        {
            Console.Error.WriteLine(message);
        }

        public static void ShowError(string message, string caption = "")
        {
            Console.Error.WriteLine($"Error: {caption} {message}".Replace("  ", " "));
        }

        /// <summary>Whether the signed-in user's licence on the server allows a feature; the host answers.</summary>
        public static bool IsFeatureAllowed(Rt_EDMS.IEDMS_Vault vault, string featureName) =>
            vault?.GetUserDetails()?.IsSuffixedFeatureAllowed(featureName) ?? false;

        /// <summary>Hands a process line to the host's process launcher.</summary>
        public static void RunCommand(string process, string parameters, RT_ClientServerInterface.IServerDocumentView view)
        {
            (GlobalVars.Client as RT_ClientServerInterface.IProcessLauncher)?.SendMessage(
                new System.Text.StringBuilder(process), new System.Text.StringBuilder(parameters ?? string.Empty), parameters?.Length ?? 0, view);
        }

        public static void DXPNavigateInNewWindow(string address)
        {
            RunCommand("Client:OpenDocument", "Kind=Browser|URL=" + address + "|NewWindow=True", null);
        }
        public static void RunCommand(string process, string parameters)
        {
            RunCommand(process, parameters, null);
        }

        /// <summary>Runs "Server:Command" in a loaded server module and gives back the parameters it leaves.</summary>
        public static void RunCommand(string process, ref string parameters)
        {
            MessageRouterSendCommandToModule(process, ref parameters, null);
        }

        /// <summary>Reads Name=Value from a "|"-separated parameter string; false when the name is not there.</summary>
        public static bool GetParamterValue(string parameters, string name, ref string value)
        {
            foreach (var entry in (parameters ?? string.Empty).Split('|'))
            {
                var pair = entry.Split(new[] { '=' }, 2);
                if (pair.Length == 2 && pair[0].Trim().Equals(name, StringComparison.OrdinalIgnoreCase))
                {
                    value = pair[1];
                    return true;
                }
            }
            return false;
        }

        /// <summary>The host's task dialog; no one answers it here, so it is written to the error stream and cancelled.</summary>
        public static TaskDialogResult RunTaskDialog(string title, string instruction, System.Collections.Generic.List<string> buttons, TaskDialogIcon icon, bool showCancel)
        {
            Console.Error.WriteLine($"{icon}: {title} {instruction} [{string.Join(", ", buttons)}]");
            return TaskDialogResult.Cancel;
        }

        /// <summary>The host's task dialog with content and common buttons; no one answers it here, so it is written to the error stream and cancelled.</summary>
        public static TaskDialogResult RunTaskDialog(string title, string instruction, string content, System.Collections.Generic.List<string> buttons, TaskDialogIcon icon, TaskDialogCommonButtons commonButtons)
        {
            Console.Error.WriteLine($"{icon}: {title} {instruction} {content} [{string.Join(", ", buttons)}] {commonButtons}");
            return TaskDialogResult.Cancel;
        }

        /// <summary>The host's task dialog with a "don't show again" box; no one answers it here, so it is written to the error stream and cancelled.</summary>
        public static TaskDialogResult RunTaskDialogEx(string title, string instruction, string content, System.Collections.Generic.List<string> buttons, TaskDialogIcon icon, ref bool dontShowCheck)
        {
            Console.Error.WriteLine($"{icon}: {title} {instruction} {content} [{string.Join(", ", buttons)}]");
            return TaskDialogResult.Cancel;
        }

        /// <summary>The host drops the files that another user holds open; the stand-in host has no other users, so every file stays.</summary>
        public static void FileOwnershipRemoveFilesOwnedByOther(System.Collections.Generic.List<string> fileNames, int warningLevel)
        {
        }

        /// <summary>The project that holds the document in the workspace, or null.</summary>
        public static IDXPProject GetProjectOfDocument(string documentPath, bool includeFreeDocuments) =>
            GlobalVars.DXPWorkSpace?.DM_GetDocumentFromPath(documentPath)?.DM_Project();

        /// <summary>An item revision as the host names it: "Name (HRID)" for display, else the name; the HRID when it has no name.</summary>
        public static string GetRevisionDisplayName(Rt_EDMS.IULB_ItemRevision itemRevision, bool isDisplayName)
        {
            if (string.IsNullOrEmpty(itemRevision.GetName()))
                return itemRevision.GetHRID();
            return isDisplayName ? $"{itemRevision.GetName()} ({itemRevision.GetHRID()})" : itemRevision.GetName();
        }

        /// <summary>The release note of an item revision, kept in its "Note" parameter.</summary>
        public static string GetRevisionNote(Rt_EDMS.IULB_ItemRevision itemRevision) => itemRevision.GetParameterByName("Note");

        /// <summary>A command is enabled when a loaded server module registered it.</summary>
        public static bool MessageRouterGetCommandEnabled(string process, string parameters, IServerDocumentView view)
        {
            var parts = process.Split(':');
            var client = GlobalVars.Client;
            for (int i = 0; i < (client?.GetCount() ?? 0); i++)
            {
                if (client.GetServerModule(i) is ServerModule module && module.ModuleName.Equals(parts[0], StringComparison.OrdinalIgnoreCase))
                {
                    return module.CommandLauncher.CommandNames.Contains(parts[1], StringComparer.OrdinalIgnoreCase);
                }
            }

            return false;
        }

        /// <summary>The host's shortcut keys: the stand-in host has none, so it takes no key.</summary>
        public static bool ProcessKeyByClient(ushort keyCode) => false;

        /// <summary>The host's No/Yes question; no one answers it here, so it is written to the error stream and answered No.</summary>
        public static bool ConfirmNoYes(string message)
        {
            Console.Error.WriteLine($"Confirm: {message}");
            return false;
        }

        /// <summary>The host's No/Yes question under a caption; no one answers it here, so it is written to the error stream and answered No.</summary>
        public static bool ConfirmNoYesWithCaption(string caption, string message)
        {
            Console.Error.WriteLine($"Confirm ({caption}): {message}");
            return false;
        }

        /// <summary>The host's No/Yes/Cancel question; no one answers it here, so it is written to the error stream and cancelled.</summary>
        public static TDialogResult ConfirmNoYesCancel(string message)
        {
            Console.Error.WriteLine($"Confirm: {message}");
            return TDialogResult.eCancel;
        }

        /// <summary>The path with one trailing separator.</summary>
        public static string AddSlash(string path, char separator)
        {
            return string.IsNullOrEmpty(path) || path[path.Length - 1] == separator ? path : path + separator;
        }

        /// <summary>The host queues the command; here it runs at once in the loaded module. False when no loaded server module has that name.</summary>
        public static bool MessageRouterPostCommandToModule(string process, ref string parameters, IServerDocumentView view)
        {
            var name = process.Split(':')[0];
            var client = GlobalVars.Client;
            bool found = false;
            for (int i = 0; i < (client?.GetCount() ?? 0); i++)
                found |= client.GetServerModule(i) is ServerModule module && module.ModuleName.Equals(name, StringComparison.OrdinalIgnoreCase);
            MessageRouterSendCommandToModule(process, ref parameters, view);
            return found;
        }

        // The Viewer edition is what runs without an editor licence, which the stand-in host never holds.
        public static bool IsMelnotroViewer() => true;

        // A licence check: the stand-in host holds no editor licence, so it always refuses.
        public static bool CheckUsingEditorLicense(RT_ClientServerInterface.IServerSecurity serverSecurity) => false;

        /// <summary>Whether the plug-in runs under an editor licence: the same check, so it always refuses here.</summary>
        public static bool IsUsingEditorLicense(ServerModule module) => CheckUsingEditorLicense(module as RT_ClientServerInterface.IServerSecurity);
    }
}
