/*
 * Wraps calls into the host client, workspace, portal and enterprise-vault managers behind static
 * methods. Dialogs and logins are started by sending named commands through the process launcher,
 * with arguments serialized from a ParameterList. Document commands are routed by prefixing them
 * with the owning module's name and checking that the command is enabled first. Connection, login
 * and vault state are read on demand from global objects and are not cached here.
 */
using System;
using System.Text;
using Melnotro.Comments.Contracts;
using Melnotro.Comments.Contracts.Model;
using Melnotro.Dxp.Classes.Utils;
using DXP;
using RT_AnalyticsMonitorInterface;
using RT_ClientAPI;
using RT_ClientServerInterface;
using RT_CommonInterfaces;
using RT_ProjectDialogs;
using Rt_EDMS;

namespace Melnotro.Comments.Helpers
{
	public static class DxpHelper
	{
		/// <summary>
		/// Each of these three accessors resolves its service on every use and throws when the
		/// service is unavailable, so methods that use them throw rather than silently doing
		/// nothing.
		/// </summary>
		private static IProcessLauncher ProcessLauncher => GlobalVars.Client as IProcessLauncher ?? throw new Exception("IProcessLauncher is not available");
		private static IEDMS_AFSManager EDMS_AFSManager => GlobalVars.GetDXPAFSManager() ?? throw new Exception("IEDMS_AFSManager is not available");
		private static IEDMS_DXPServerManager EDMS_DXPServerManager => Edms.GetDxpServerManager() ?? throw new Exception("IEDMS_DXPServerManager is not available");

		public static void LoginWithUI()
		{
			ProcessLauncher.SendMessage(new StringBuilder(ConstsInternal.LoginWithUICommand), null, 0, null);
		}

		public static void LoginToWorkspace(IWorkspaceConnectionInfo workspaceInfo)
		{
			if (workspaceInfo != null)
			{
				// The workspace is identified by name and URL, and the current portal user name
				// and session handle, the latter prefixed with a fixed marker, are sent with it.
				ParameterList parameterList = new ParameterList();
				parameterList.AddParameter("Name", workspaceInfo.Name);
				parameterList.AddParameter("Url", workspaceInfo.HostingUrl);
				parameterList.AddParameter("UserName", GlobalVars.Portal.UserName());
				parameterList.AddParameter("Session", "*IDSGS*" + GlobalVars.Portal.SessionHandle());

				string parameters = parameterList.ToString();
				ProcessLauncher.SendMessage(new StringBuilder(ConstsInternal.LoginToWorkspaceCommand),
											new StringBuilder(parameters),
											parameters.Length,
											null);
			}
		}

		public static void ShowMakeAvailableOnlineDialog(WorkspaceConnectionType? connectionType = null)
		{
			// Only Cloud selects the make-available-online command; null and every other
			// connection type send the convert-to-managed-object command.
			if (connectionType == WorkspaceConnectionType.Cloud)
			{
				ProcessLauncher.SendMessage(new StringBuilder(ConstsInternal.MakeAvailableOnlineCommand), null, 0, null);
			}
			else 
			{
				ProcessLauncher.SendMessage(new StringBuilder(ConstsInternal.ConvertToManagedObjectCommand), null, 0, null);
			}
		}

		public static void ShowSignInDialog()
		{
			ProcessLauncher.SendMessage(new StringBuilder(ConstsInternal.SignInCommand), null, 0, null);
		}

		public static void ShowSignUpDialog()
		{
			Utils.OpenA365Register();
		}

		public static void ShowCommentsPanelIfHidden()
		{
			var guiManager = GlobalVars.Client.GetGUIManager();
			if (guiManager != null && !guiManager.GetPanelIsVisibleInAnyForm("Comments"))
			{
				guiManager.SetPanelVisibleInCurrentForm("Comments", true);
			}
		}

		public static void ShowCreateWorkspaceDialog()
		{
			// Records an analytics feature use before opening the new-workspace flow.
			DxpHelper.TrackAnalytics("Comment", "AD.IntroApp.Open");

			EDMS_AFSManager.AddNewWorkspace();
		}

		public static void LoginOnPremServer(string id, string name)
		{
			// Passes id as VaultGUID and name as VaultHRID.
			ParameterList parameterList = new ParameterList();
			parameterList.AddParameter("VaultGUID", id);
			parameterList.AddParameter("VaultHRID", name);

			string parameters = parameterList.ToString();
			ProcessLauncher.SendMessage(new StringBuilder(ConstsInternal.LoginOnPremServerCommand),
										new StringBuilder(parameters),
										parameters.Length,
										null);
		}

		public static bool OpenShareDialog(string[] usersToShareWith)
		{
			IProjectDialogsFactory projectDialogsFactory = EDP.GlobalVars.EDPWorkspace.DM_GetProjectDialogsFactory();

			// Returns false without showing anything when the workspace offers no dialog factory.
			if (projectDialogsFactory == null)
			{
				return false;
			}

			var share = projectDialogsFactory.CreateShareProjectDialog();
			var users = new ADStrings(usersToShareWith);

			// The share dialog's own result for the focused project is returned unchanged.
			return share.RunForUsers(GetFocusedProject(), users);
		}

		public static bool IsVaultFeatureSupported(string featureName)
		{
			// A null vault counts as unsupported, but an unavailable server manager still throws
			// through the accessor.
			return GetEnterpriseVault()?.IsFeatureSupported(featureName) ?? false;
		}

		public static void OpenA365LearnMorePage(string path, string tag)
		{
			Utils.OpenA365LearnMorePage(path, tag);
		}

		public static void OpenFeedbackPage()
		{
			// The link is read from the product info's URLs section under CommentsFeedback and is
			// opened only when it is a well-formed absolute URI; otherwise nothing happens.
			if (GlobalVars.Client.ProductInfo().TryGetValue("URLs", "CommentsFeedback", out string alfresoLink)
				&& Uri.IsWellFormedUriString(alfresoLink, UriKind.Absolute))
			{
				ProcessHelper.SafeStartProcess(alfresoLink);
			}
		}

		public static string GetFreeDocumentsProjectID()
		{
			// Null when there is no workspace or no free-documents project.
			return GlobalVars.DXPWorkSpace?.DM_FreeDocumentsProject()?.DM_ManagedProjectGUID();
		}

		public static IDXPProject GetFocusedProject()
		{
			return GlobalVars.DXPWorkSpace.DM_FocusedProject();
		}

		public static IntPtr GetMainWindowHandle()
		{
			return GlobalVars.Client.GetRealMainWindowHandle();
		}

		public static bool SendCommandToDocument(IServerDocument document, string command, string paratemets)
		{
			return SendCommandToView(document.GetView(0), command, paratemets);
		}

		public static string GetGlobalSessionID()
		{
			return GlobalVars.Portal.SessionHandle();
		}

		public static string GetPRT_GlobalServiceUrl(string serviceUrlPrtName)
		{
			return GlobalVars.Portal.GetPRT_GlobalServiceUrl(serviceUrlPrtName);
		}

		public static bool SendCommandToCurrentView(string command, string paratemets)
		{
			return SendCommandToView(GlobalVars.Client.GetCurrentView(), command, paratemets);
		}

		public static bool GetIsCommandEnabled(IServerDocumentView view, string command, string parameters)
		{
			if (view == null)
			{
				return false;
			}
			// The command is qualified with the owning module's name: module "SCH" and command
			// "Select" become "SCH:Select".
			return Utils.MessageRouterGetCommandEnabled(view.GetOwnerDocument().GetServerModule().GetModuleName() + ":" + command, parameters, view);
		}

		/// <summary>
		/// Returns false for a null view or a disabled command; true means the command was sent,
		/// not that it did anything.
		/// </summary>
		public static bool SendCommandToView(IServerDocumentView view, string command, string paratemets)
		{
			if (view == null)
			{
				return false;
			}

			var fullCommand = view.GetOwnerDocument().GetServerModule().GetModuleName() + ":" + command;
			if(!Utils.MessageRouterGetCommandEnabled(fullCommand, paratemets, view))
			{
				return false;
			}
			// The parameters go by reference, so anything the module writes back lands only in
			// this method's local copy.
			Utils.MessageRouterSendCommandToModule(fullCommand, ref paratemets, view);
			return true;
		}

		/// <summary>
		/// Asks the module's command launcher for the command's state and reports only whether it
		/// is enabled; unlike SendCommandToView, this passes the command without the module prefix.
		/// </summary>
		public static bool SupportsCommand(IServerDocumentView view, string command, string parameters)
		{
			var viewOwner = view?.GetOwnerDocument();

			if (viewOwner == null)
			{
				return false;
			}

			var Enabled = false; var Checked = false;
			var Visible = false;
			StringBuilder insertCommand = new StringBuilder(command);
			StringBuilder parametersBuffer = new StringBuilder(parameters);
			// These buffers receive the object kind and kind strings; only the enabled flag is
			// returned.
			StringBuilder objectKind = new StringBuilder(1024);
			StringBuilder kind = new StringBuilder(1024);

			viewOwner.GetServerModule().GetCommandLauncher().GetCommandState(insertCommand, parametersBuffer, view, ref Enabled, ref Checked, 
				ref Visible, objectKind, kind);
			return Enabled;
		}

		public static IEDMS_Vault GetEnterpriseVault()
		{
			return EDMS_DXPServerManager?.GetEnterpriseVault();
		}

		private static bool NeedAnalytics(out IAnalyticsMonitor monitor)
		{
			// Analytics are sent only when the client API exposes a monitor and that monitor
			// reports itself enabled.
			monitor = GlobalVars.Client.GetClientAPI()?.GetAnalyticsMonitor();
			return monitor != null && monitor.GetEnabled();
		}

		public static void TrackAnalytics(string scope, string feature)
		{
			if (NeedAnalytics(out var monitor))
			{
				monitor.TrackFeature(scope, feature);
			}
		}

		public static void TrackAnalytics(string scope, string feature, int value)
		{
			if (NeedAnalytics(out var monitor))
			{
				monitor.TrackFeatureValue(scope, feature, value);
			}
		}

		public static void ShowExportCommentsDialog()
		{
			var reportParameters = new ParameterList();
			reportParameters.AddParameter("ObjectKind", "Report");
			// Opens the report generator preset to the Export Comments kind.
			reportParameters.AddParameter("Kind", "Export Comments");

			StringBuilder reportParametersSb = new StringBuilder(reportParameters.ToString());

			ProcessLauncher.SendMessage(new StringBuilder(ConstsInternal.GenerateReportCommand), reportParametersSb, 0, null);
		}

		public static bool IsLoggedIn
		{
			get
			{
				return GlobalVars.Portal?.LoggedIn() ?? false;
			}
		}

		public static bool IsConnectedToServer
		{
			get
			{
				// Throws when the server manager is unavailable, unlike the null-tolerant
				// properties around it.
				return EDMS_DXPServerManager.IsConnected();
			}
		}

		public static bool IsVaultAdminUser
		{
			get
			{
				return GetEnterpriseVault()?.GetIsAdminUser() ?? false;
			}
		}

		public static bool IsOfflineCommentsSupported
		{
			get
			{
				// Requires both a logged-in portal and the named feature being allowed by it.
				return IsLoggedIn && GlobalVars.Portal.IsFeatureAllowed("Melnotro_AFS_Promo_CommentsInAD");
			}
		}

		public static bool IsConnectedToProjectServer(this string projectServerGuid)
		{
			// True only when the server is connected and the enterprise vault's GUID equals the
			// given one, ignoring case.
			if (IsConnectedToServer)
			{
				var vault = GetEnterpriseVault();
				if (vault == null)
				{
					return false;
				}
				return vault.GetVaultGUID().SameText(projectServerGuid);
			}

			return false;
		}

		public static IDXPProject GetDxpProject(this IServerDocument serverDocument)
		{
			return serverDocument.GetSourceDocument()?.DM_Project();
		}

		public static IDXPDocument GetSourceDocument(this IServerDocument serverDocument)
		{
			// Resolves the document through the workspace by the server document's full file name.
			var fullFileName = serverDocument.GetFileName();
			return GlobalVars.DXPWorkSpace.DM_GetDocumentFromPath(fullFileName);
		}

		public static bool IsFreeDocumentsProject(this IDXPProject project)
		{
			// Compares by reference with the workspace's free-documents project.
			return project == GlobalVars.DXPWorkSpace.DM_FreeDocumentsProject();
		}
	}
}
