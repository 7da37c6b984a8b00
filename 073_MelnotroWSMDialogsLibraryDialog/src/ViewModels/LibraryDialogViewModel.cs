/*
 * Drives the New Library dialog: it owns one shared server-login view model, lazily builds the
 * list of library types, and tracks which type is current. The first read of LibraryTypes builds
 * the four entries and then loads the saved choice from the options store. Every later change of
 * the current type writes it back and re-evaluates the Create command. When the login view model
 * reports a new set of available workspaces, the saved choice is loaded again, and a saved server
 * or workspace choice is replaced by one derived from which kinds of server are available. Create
 * runs the current type's command and then raises RequestClose, which Cancel raises directly.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using Melnotro.Controls.Wpf;
using Melnotro.WSM.Dialogs.LibraryDialog.Enums;
using Melnotro.WSM.Dialogs.LibraryDialog.Helpers;
using Melnotro.WSM.Dialogs.LibraryDialog.Interfaces;

namespace Melnotro.WSM.Dialogs.LibraryDialog.ViewModels
{
    public class LibraryDialogViewModel : NotifyPropertyChangedBase, ILibraryDialogViewModel
    {
        private const string SettingsServerName = "NewLibraryDialog";
        private const string SettingsOptionsSection = "General";
        private const string SettingsOptionsField = "LocationType";

        #region private

        /// <summary>
        /// Shared with the server and workspace library entries, which read its workspace list and
        /// refresh themselves when it changes.
        /// </summary>
        public readonly ServerLoginViewModel ServerLoginViewModel;

        private ICommand cancelCommand;
        private SimpleCommand createCommand;
        private IBaseViewModel currentLibraryType;
        private ObservableCollection<IBaseViewModel> libraryTypes;

        /// <summary>
        /// Throws InvalidOperationException from First when no entry has that location type;
        /// reading LibraryTypes here builds the list on first use.
        /// </summary>
        private IBaseViewModel GetLibraryByType(LocationType locationType)
        {
            return LibraryTypes.First(type => type.LocationType == locationType);
        }

        #endregion

        public string Title => "New Library";

        public LibraryDialogViewModel()
        {
            ServerLoginViewModel = new ServerLoginViewModel(this);
            ServerLoginViewModel.RefreshAvailableWorkSpaces();
            // A close requested by the login view model closes the whole dialog.
            ServerLoginViewModel.RequestClose += (sender, args) => OnRequestClose();
            // Subscribed after the initial refresh, so notifications raised synchronously by that
            // call don't reach the handler; LoadSettings runs there only on later workspace
            // changes.
            ServerLoginViewModel.PropertyChanged += ServerLoginViewModel_PropertyChanged;
        }

        private void ServerLoginViewModel_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName is "AvailableWorkSpaces")
            {
                LoadSettings();
            }
        }

        public ICommand CancelCommand => cancelCommand ?? (cancelCommand = new SimpleCommand(OnRequestClose));

        public SimpleCommand CreateCommand =>
            createCommand ?? (createCommand = new SimpleCommand(CreateLibraryCommand, CanCreateLibraryCommand));

        private bool CanCreateLibraryCommand()
        {
            return (CurrentLibraryType != null) && CurrentLibraryType.IsValid;
        }

        private void CreateLibraryCommand()
        {
            // The guard is repeated because Execute can be invoked without CanExecute being
            // consulted first.
            if (!CanCreateLibraryCommand())
            {
                return;
            }

            CurrentLibraryType.Command();
            OnRequestClose();
        }

        public void OnServerConnected()
        {
            // Requires CurrentLibraryType to be set, which happens once LibraryTypes has been
            // built and the settings loaded.
            ServerLoginViewModel.Refresh();
            CurrentLibraryType.Refresh();
        }

        public void SetCurrentLibraryByType(LocationType locationType)
        {
            IBaseViewModel visibleNextLibraryType = null;

            // Only the server and workspace entries exclude each other: choosing Workspace hides
            // OnPremServer and shows Workspace, and the reverse; any other type leaves visibility
            // as it is and just becomes current.
            switch (locationType)
            {
                case LocationType.Workspace:
                    GetLibraryByType(LocationType.OnPremServer).Visible = false;
                    visibleNextLibraryType = GetLibraryByType(LocationType.Workspace);
                    break;
                case LocationType.OnPremServer:
                    GetLibraryByType(LocationType.Workspace).Visible = false;
                    visibleNextLibraryType = GetLibraryByType(LocationType.OnPremServer);
                    break;
            }

            if (visibleNextLibraryType != null)
            {
                visibleNextLibraryType.Visible = true;
                CurrentLibraryType = visibleNextLibraryType;
            }
            else
            {
                CurrentLibraryType = GetLibraryByType(locationType);
            }
        }

        #region public

        public IBaseViewModel CurrentLibraryType
        {
            get => currentLibraryType;
            set
            {
                // Saving and command re-evaluation happen only when Set reports a change.
                if (Set(ref currentLibraryType, value))
                {
                    CreateCommand.RaiseCanExecuteChanged();
                    SaveSettings();
                }
            }
        }

        public ObservableCollection<IBaseViewModel> LibraryTypes
        {
            get
            {
                if (libraryTypes == null)
                {
                    CreateLibraryTypes();
                }

                return libraryTypes;
            }
        }

        #endregion

        #region Events

        public event EventHandler RequestClose;

        protected virtual void OnRequestClose()
        {
            RequestClose?.Invoke(this, EventArgs.Empty);
        }

        #endregion

        #region Private Functions

        private void CreateLibraryTypes()
        {

            // Assigned before the entries are added and LoadSettings runs, so lookups made during
            // LoadSettings read this collection instead of building it again.
            libraryTypes = new ObservableCollection<IBaseViewModel>();

            // When on-prem is connected, the server entry starts visible and the workspace entry
            // hidden; otherwise the reverse, so exactly one of the two starts visible.
            bool pcbLibraryButtonsHiddenForClassic = !(ServerHelper.IsOnPremConnected);

            libraryTypes.Add(new ServerLibraryViewModel(ServerLoginViewModel) { Visible = !pcbLibraryButtonsHiddenForClassic });
            libraryTypes.Add(new WorkspaceLibraryViewModel(ServerLoginViewModel) { Visible = pcbLibraryButtonsHiddenForClassic });
            libraryTypes.Add(new DatabaseLibraryViewModel());
            libraryTypes.Add(new FileBasedLibraryViewModel());

            LoadSettings();
        }

        private void LoadSettings()
        {
            // A missing setting defaults to Workspace; the stored text is parsed back into a
            // LocationType.
            LocationType lastSelectedLibraryType = DXP.GlobalVars.Client.GetOptionsManager()
                .GetOptionsReader(SettingsServerName, "")
                .ReadString(SettingsOptionsSection, SettingsOptionsField, LocationType.Workspace.ToString()).FromString<LocationType>();

            // A saved server-style choice is not restored as is but recomputed from the servers
            // now available, so only other types are restored literally.
            if (lastSelectedLibraryType is LocationType.OnPremServer or LocationType.Workspace)
            {
                lastSelectedLibraryType = GetPredefinedLocationTypeByServers();
            }

            SetCurrentLibraryByType(lastSelectedLibraryType);
        }

        private void SaveSettings()
        {
            var lastLibraryType = DXP.GlobalVars.Client.GetOptionsManager().GetOptionsWriter(SettingsServerName);
            // The writer may be null, in which case nothing is saved.
            lastLibraryType?.WriteString(SettingsOptionsSection, SettingsOptionsField, CurrentLibraryType.LocationType.ToString());
        }

        /// <summary>
        /// Example: with one on-prem and one workspace entry and no on-prem connection the result
        /// is Workspace; with only on-prem entries it is OnPremServer; with no entries at all it is
        /// Workspace.
        /// </summary>
        private LocationType GetPredefinedLocationTypeByServers()
        {
            var onPremServersWorkSpaces = ServerLoginViewModel.AvailableWorkSpaces
                .Where(workspaceInfo => workspaceInfo.LocationType is LocationType.OnPremServer).ToList();

            var afsWorkSpaces = ServerLoginViewModel.AvailableWorkSpaces
                .Where(workspaceInfo => workspaceInfo.LocationType is LocationType.Workspace).ToList();

            if (onPremServersWorkSpaces.Any() && afsWorkSpaces.Any())
            {
                if (ServerHelper.IsOnPremConnected)
                {
                    return LocationType.OnPremServer;
                }

                return LocationType.Workspace;
            }

            if (onPremServersWorkSpaces.Any() && !afsWorkSpaces.Any())
            {
                return LocationType.OnPremServer;
            }

            return LocationType.Workspace;
        }

        #endregion
    }
}
