/*
 * Backs the server-login part of the library dialog. It lists the available workspaces and
 * on-premises servers, reports which connection state applies, and exposes commands that open a
 * web page, log in, import a library file, or create components and models. Each command is built
 * on first read and then cached. Most actions raise RequestClose so the view can close, and
 * failures in the async creations are shown as error messages instead. RefreshAvailableWorkSpaces
 * fills the list that State, Refresh and the on-premises login depend on.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows.Forms;
using System.Windows.Input;
using Melnotro.Common.Wpf.Extensions;
using Melnotro.Controls.Wpf;
using Melnotro.Dxp.Classes;
using Melnotro.WSM.Dialogs.LibraryDialog.Enums;
using Melnotro.WSM.Dialogs.LibraryDialog.Helpers;
using Melnotro.WSM.Dialogs.LibraryDialog.Interfaces;
using Melnotro.WSM.Dialogs.LibraryDialog.Services;
using Melnotro.WSM.Dialogs.Properties;
using Polly;
using Rt_EDMS;

namespace Melnotro.WSM.Dialogs.LibraryDialog.ViewModels
{
    public class ServerLoginViewModel : NotifyPropertyChangedBase
    {
        /// <summary>
        /// File-dialog filter: a display name, then the semicolon-separated patterns it shows.
        /// </summary>
        private const string LibraryFilesFilter =
            "Library files|*.IntLib;*.SchLib;*.PcbLib;*.DBLib;*.SVNDBLib;";
        
        private readonly ILibraryDialogViewModel libraryDialogVM;
        
        private ICommand createWorkspaceCommand;
        private ICommand connectToOnPremServerCommand;
        private ICommand importLibraryCommand;
        private ICommand createComponentCommand;
        private ICommand createComponentTemplateCommand;
        private ICommand createFootprintCommand;
        private ICommand createSymbolCommand;
        
        private List<IWorkspaceInfoViewModel> availableWorkSpaces;

        public ServerLoginViewModel(ILibraryDialogViewModel libraryDialogViewModel)
        {
            libraryDialogVM = libraryDialogViewModel;
            availableWorkSpaces = new List<IWorkspaceInfoViewModel>();
        }
        
        public event EventHandler RequestClose;
        
        /// <summary>
        /// Opens the activate-new page under the product-info URL for this key with the system's
        /// default handler.
        /// </summary>
        public ICommand CreateWorkspaceCommand => createWorkspaceCommand ?? (createWorkspaceCommand = new SimpleCommand(() =>
        {
            Process.Start(CommonHelper.GetProductInfoUrl("Melnotro365", "activate-new"));
        }));

        public ICommand ConnectToOnPremServerCommand => connectToOnPremServerCommand ?? (connectToOnPremServerCommand = new SimpleCommand(ConnectToOnPremServer));

        public ILibraryDialogViewModel LibraryDialogVM => libraryDialogVM;

        public void OnRequestClose()
        {
            RequestClose?.Invoke(this, EventArgs.Empty);
        }

        private void ImportLibrary()
        {
            var fd = new OpenFileDialog {Filter = LibraryFilesFilter};

            if (fd.ShowDialog() == DialogResult.OK)
            {
                OnRequestClose();
                ModuleCommandSender.ImportLibrary(fd.FileName);
            }
        }
        
        private async Task CreateSymbol()
        {
            try
            {
                await ModuleCommandSender.CreateSymbol();
                // Also reached after the missing-folder message returns normally, so the dialog
                // closes in that case too; only an exception keeps it open.
                OnRequestClose();
            }
            catch (Exception ex)
            {
                Messages.ShowError(ex.FlattenMessage());
            }
        }

        private async Task CreateFootprint()
        {   
            try
            {
                await ModuleCommandSender.CreateFootprint();
                OnRequestClose();
            }
            catch (Exception ex)
            {
                Messages.ShowError(ex.FlattenMessage());
            }
        }

        private async Task CreateComponentTemplate()
        {
            try
            {
                await ModuleCommandSender.CreateComponentTemplate();
                OnRequestClose();
            }
            catch (Exception ex)
            {
                Messages.ShowError(ex.FlattenMessage());
            }
        }

        /// <summary>
        /// Enabled on any on-premises server, or when the vault allows a license feature above
        /// Standard.
        /// </summary>
        private bool CanCreateComponentTemplate() => ServerHelper.IsOnPremConnected 
                                                     || ServerHelper.LicenseType != LicenseType.Standard;

        private void CreateComponent()
        {
            ModuleCommandSender.CreateComponent();
            OnRequestClose();
        }

        public ICommand ImportLibraryCommand => importLibraryCommand ?? (importLibraryCommand = new SimpleCommand(ImportLibrary));
        
        public ICommand CreateComponentCommand =>  createComponentCommand ?? (createComponentCommand = new SimpleCommand(CreateComponent));

        /// <summary>
        /// CanCreateComponentTemplate is passed as the command's enabling check; the footprint and
        /// symbol commands have none.
        /// </summary>
        public ICommand CreateComponentTemplateCommand =>  createComponentTemplateCommand ?? (createComponentTemplateCommand = new SimpleCommand(async () => await CreateComponentTemplate(), CanCreateComponentTemplate));
        
        public ICommand CreateFootprintCommand => createFootprintCommand ?? (createFootprintCommand = new SimpleCommand(async () => await CreateFootprint()));

        public ICommand CreateSymbolCommand => createSymbolCommand ?? (createSymbolCommand = new SimpleCommand(async () => await CreateSymbol()));

        public ConnectionState State => GetConnectionState();

        public bool IsOneServerAvailable => AvailableWorkSpaces.Count == 1;

        /// <summary>
        /// True when exactly one entry is on-premises, whatever the number of workspaces.
        /// </summary>
        public bool IsOneOnPremServerAvailable => AvailableWorkSpaces.Count(workspaceInfo => workspaceInfo.LocationType == LocationType.OnPremServer) == 1;
        
        public IWorkspaceInfoViewModel FirstServer => AvailableWorkSpaces.FirstOrDefault();
        
        /// <summary>
        /// Thrown only so that the retry policy tries again while workspaces are still loading.
        /// </summary>
        private class WorkspaceNotReadyException : Exception
        {
            
        }

        public List<IWorkspaceInfoViewModel> AvailableWorkSpaces
        {
            get => availableWorkSpaces;
            set
            {
                // The derived properties below read this list, so their change notices are raised
                // together with it.
                Set(ref availableWorkSpaces, value);
                OnPropertyChanged(nameof(IsOneServerAvailable));
                OnPropertyChanged(nameof(IsOneOnPremServerAvailable));
                OnPropertyChanged(nameof(FirstServer));
                OnPropertyChanged(nameof(State));
            } 
        }

        public void RefreshAvailableWorkSpaces()
        {
            const int maxAttempts = 10;
            const int retryDelayMs = 100;
            // Up to 10 retries 100 ms apart, about one second in total. The policy task is not
            // awaited, so the method returns at once and AvailableWorkSpaces is set later, once
            // loading has finished.
            Policy.Handle<WorkspaceNotReadyException>().WaitAndRetryAsync(maxAttempts, _ => TimeSpan.FromMilliseconds(retryDelayMs)).ExecuteAsync(async () =>
            {
                // The loaded check runs on a thread-pool thread, and the rest continues after the
                // await.
                var workspacesLoaded = await Task.Run(() => ServerHelper.AfsManager.GetIsWorkspacesLoaded()); 
                if (!workspacesLoaded)
                {
                    throw new WorkspaceNotReadyException();
                }

                var workspacesInfo =
                    ServerHelper.AfsManager.GetWorkspaces().GetEnumerable<IEDMS_UserWorkspaceInfo>().ToList();
                var onPremServers = ServerHelper.AfsManager.GetOnPremServers().GetEnumerable<IEDMS_Vault>().ToList();

                var availableWorkspaces = new List<IWorkspaceInfoViewModel>();
            
                // Workspaces are keyed by subscription GUID and named by name, on-premises servers
                // by vault GUID and HRID; workspaces come first.
                availableWorkspaces.AddRange(workspacesInfo.Select(workspaceInfo => new WorkspaceInfoViewModel(workspaceInfo.GetSpaceSubscriptionGuid(), workspaceInfo.GetName(), LocationType.Workspace)));
                availableWorkspaces.AddRange(onPremServers.Select(workspaceInfo => new WorkspaceInfoViewModel(workspaceInfo.GetVaultGUID(), workspaceInfo.GetHRID(), LocationType.OnPremServer)));

                // Assigning a new list, rather than filling the old one, is what fires the
                // notifications in the setter.
                AvailableWorkSpaces = availableWorkspaces;
            });
        }
        
        public void Refresh()
        {
            // Needs a connected vault, since CurrentVault is used directly. Its GUID is matched
            // against entry IDs ignoring case, and with no match nothing changes.
            var vaultGuid = ServerHelper.CurrentVault.GetVaultGUID();
            var locationInfo = AvailableWorkSpaces.FirstOrDefault(workspaceInfo => workspaceInfo.WorkspaceId.Equals(vaultGuid, StringComparison.InvariantCultureIgnoreCase));
            
            if (locationInfo == null) return;
            
            libraryDialogVM.SetCurrentLibraryByType(locationInfo.LocationType);

            // Every entry is cleared before the match is marked, so at most one shows as
            // connected.
            AvailableWorkSpaces.ForEach(workspaceInfo => workspaceInfo.IsConnected = false);
            
            locationInfo.IsConnected = true;
            RaisePropertyChanged(nameof(State));
        }

        private void ConnectToOnPremServer()
        {
            // Logs into the first listed entry's ID, so the list must not be empty; State is
            // announced again only when the login succeeds.
            if (ServerHelper.DXPServerManager.Login(FirstServer.WorkspaceId))
            {
                RaisePropertyChanged(nameof(State));
            }
        }

        private ConnectionState GetConnectionState()
        {
            // Order matters: IsOnPremConnected implies IsConnected, so it is tested first. When
            // not connected, a list with only on-premises servers gives IsNotConnectedToOnPrem,
            // and any workspace in the list gives IsNotConnectedToWorkspace.
            if (ServerHelper.IsOnPremConnected)
            {
                return ConnectionState.OnPremConnected;
            }
            if (ServerHelper.IsConnected)
            {
                return ConnectionState.WorkspaceConnected;
            }
            if (!AvailableWorkSpaces.Any())
            {
                return ConnectionState.ActivateWorkspace;
            }
            if (AvailableWorkSpaces.All(workspaceInfo => workspaceInfo.LocationType == LocationType.OnPremServer))
            {
                return ConnectionState.IsNotConnectedToOnPrem;
            }

            return ConnectionState.IsNotConnectedToWorkspace;
        }
    }
}
