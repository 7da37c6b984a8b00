/*
 * Runs a dialog for choosing a server workspace to connect to. It lists only DxpServer workspaces,
 * followed by a "Custom..." manual entry unless HideCustom is set. When a portal login or a server
 * connection change leaves the base State at Connected, it sets the result to true and closes. The
 * width and height are saved and loaded under the "ServerConnectionDialog" key.
 */
using Melnotro.ProjectDialogs.Interfaces;
using Melnotro.ProjectDialogs.Interfaces.Dto;
using Melnotro.ProjectDialogs.UI.ViewModels.Common;
using Rt_Portal;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Melnotro.ProjectDialogs.UI.ViewModels.ServerConnectionDialog
{
    public class ServerConnectionDialogViewModel : Melnotro365ViewModel
    {
        #region Fields

        private readonly IUISettingsManager uiSettingsManager;

        /// <summary>
        /// 380 by 371 is also the default passed to SetLengthForHeightWidth below.
        /// </summary>
        private double dialogWidth = 380;
        private double dialogHeight = 371;

        #endregion

        #region Constructors

        public ServerConnectionDialogViewModel(IActiveConnectionProvider connectionProvider, IMainDialogService dialogService, IProjectService projectService
            , IUISettingsManager uiSettingsManager) : base(connectionProvider, dialogService, projectService)
        {
            this.uiSettingsManager = uiSettingsManager;

            ConnectionProvider.OnPortalLoggedIn += ConnectionStateChangedHandler;
            ConnectionProvider.OnDxpServerConnectChanged += ConnectionStateChangedHandler;
        }
        #endregion

        #region Appearance

        /// <summary>
        /// Read each time the workspace list is built, so it must be set before that happens.
        /// </summary>
        public bool HideCustom { get; set; }

        public double DialogWidth
        {
            get { return dialogWidth; }
            set { SetLengthForHeightWidth(ref dialogWidth, value, 380, "DialogWidth"); }
        }

        public double DialogHeight
        {
            get { return dialogHeight; }
            set { SetLengthForHeightWidth(ref dialogHeight, value, 371, "DialogHeight"); }
        }

        protected override WorkspaceConnectionViewModel[] GetWorkspaceConnectionViewModels()
        {
            // Any workspace type other than DxpServer from the base list is dropped.
            var data = new List<WorkspaceConnectionViewModel>(base.GetWorkspaceConnectionViewModels()
                                        .Where(ws => ws.Model.Type == WorkspaceConnectionType.DxpServer));
            if (!HideCustom)
            {
                // The manual entry has no second argument and always goes last in the list.
                var customWsInfo = new WorkspaceConnectionInfo("Custom...", null, WorkspaceConnectionType.DxpServerManual);
                data.Add(new WorkspaceConnectionViewModel(customWsInfo, ConnectionProvider));
            }

            return data.ToArray();
        }
        #endregion

        #region Environment
        /// <summary>
        /// Both subscribed events share this handler. The dialog closes only when State has reached
        /// Connected.
        /// </summary>
        private void ConnectionStateChangedHandler(object sender, System.EventArgs e)
        {
            if (this.State == Melnotro365State.Connected)
            {
                DialogService.Result = true;
                DialogService.Close();
            }
        }

        internal void SaveUISettings()
        {
            // The names must match the DialogWidth and DialogHeight properties, because they are
            // passed as strings.
            uiSettingsManager.SaveDialogProperties(this, "ServerConnectionDialog", new[] { "DialogWidth", "DialogHeight" });
        }

        internal void LoadUISettings()
        {
            uiSettingsManager.LoadDialogProperties(this, "ServerConnectionDialog", new[] { "DialogWidth", "DialogHeight" });
        }
        #endregion
    }
}
