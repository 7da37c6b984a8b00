/*
 * Holds the advanced sharing permissions edited in a dialog as a flags value and exposes each flag
 * as a bool property for binding. The caller creates the view model with the dialog window, calls
 * Initialize with the current integer flags and a category, and reads GetResult once the dialog
 * has closed. Initialize casts the integer to either ProjectSharingControl or SharingControl and
 * raises change notifications for the matching properties. Each setter then sets or clears a
 * single bit, and GetResult casts the edited flags back to an int, using the snapshot flags when
 * IsSnapshot is set. A template selector for share-member suggestion lists sits alongside.
 */
using Melnotro.Controls.Wpf;
using Melnotro.ProjectDialogs.Interfaces;
using Melnotro.ProjectDialogs.UI.ViewModels.ShareDialog.Enums;
using Melnotro.Sdk.DxpAppServer.Contracts.ProjectsService;
using Melnotro.Sdk.DxpAppServer.SharingServiceProxy;
using System.Windows.Input;

namespace Melnotro.ProjectDialogs.UI.ViewModels.ShareDialog
{
    public class AdvancedSharingSettingsViewModel : DialogViewModelBase
    {
        private readonly IActiveConnectionProvider connectionProvider;
        private readonly Window dialog;
        /// <summary>
        /// Edited project permission flags, filled by Initialize and changed one bit at a time by
        /// the four Team/External properties.
        /// </summary>
        private ProjectSharingControl projectSharingContol;
        /// <summary>
        /// Edited snapshot permission flags, filled by Initialize and changed by SnapshotCanShare
        /// and SnapshotCanDownload.
        /// </summary>
        private SharingControl snapshotSharingControl;
        /// <summary>
        /// Decides which of the two flag fields GetResult returns; only the Snapshot branch of
        /// Initialize sets it.
        /// </summary>
        private bool isSnapshot;

        public AdvancedSharingSettingsViewModel(Window dialog, IActiveConnectionProvider connectionProvider)
        {
            this.dialog = dialog;
            this.connectionProvider = connectionProvider;
            this.OKCommand = new SimpleCommand(this.OnOK);
            this.CancelCommand = new SimpleCommand(this.OnCancel);
        }

        /// <summary>
        /// config is cast straight to the enum with no range check. A category other than Project
        /// or Snapshot matches no case and leaves both flag fields unchanged.
        /// </summary>
        public void Initialize(int config, ShareCategoryType categoryType)
        {
            switch (categoryType)
            {
                case ShareCategoryType.Project:
                    this.projectSharingContol = (ProjectSharingControl)config;
                    // The flag setters raise no notifications of their own, so these calls are
                    // what make bound check boxes show the values just read from config.
                    RaisePropertyChanged(nameof(this.TeamEditorsCanShare));
                    RaisePropertyChanged(nameof(this.TeamViewersCanDownload));
                    RaisePropertyChanged(nameof(this.ExternalEditorsCanShare));
                    RaisePropertyChanged(nameof(this.ExternalViewersCanDownload));
                    break;
                case ShareCategoryType.Snapshot:
                    // IsSnapshot is set so that GetResult later returns the snapshot flags instead
                    // of the project flags.
                    this.IsSnapshot = true;
                    this.snapshotSharingControl = (SharingControl)config;
                    RaisePropertyChanged(nameof(this.SnapshotCanShare));
                    RaisePropertyChanged(nameof(this.SnapshotCanDownload));
                    break;
            }
        }

        private void OnCancel()
        {
            CloseDialog();
        }

        /// <summary>
        /// DialogResult is set to true before closing so the caller can tell OK from Cancel;
        /// OnCancel closes without setting it.
        /// </summary>
        private void OnOK()
        {
            if (this.dialog != null)
            {
                this.dialog.DialogResult = true;
            }
            CloseDialog();
        }

        private void CloseDialog()
        {
            dialog?.Close();
        }

        public ICommand OKCommand { get; }

        public ICommand CancelCommand { get; }

        public bool SnapshotCanShare
        {
            get
            {
                // HasFlag is true only when every bit of EditorsCanShare is set in the field.
                return snapshotSharingControl.HasFlag(SharingControl.EditorsCanShare);
            }

            set
            {
                if (value)
                {
                    // OR sets the bit and AND with the complement clears it, so all other
                    // permission bits keep their values; e.g. 0b11 with bit 0b01 cleared becomes
                    // 0b10.
                    snapshotSharingControl |= SharingControl.EditorsCanShare;
                }
                else
                {
                    snapshotSharingControl &= ~SharingControl.EditorsCanShare;
                }
            }
        }

        public bool SnapshotCanDownload
        {
            get
            {
                return snapshotSharingControl.HasFlag(SharingControl.ViewersCanDownload);
            }

            set
            {
                if (value)
                {
                    snapshotSharingControl |= SharingControl.ViewersCanDownload;
                }
                else
                {
                    snapshotSharingControl &= ~SharingControl.ViewersCanDownload;
                }
            }
        }

        /// <summary>
        /// Uses the same set-or-clear pattern as the snapshot properties, applied to the project
        /// flags.
        /// </summary>
        public bool TeamEditorsCanShare
        {
            get
            {
                return projectSharingContol.HasFlag(ProjectSharingControl.TeamEditorsCanShare);
            }

            set
            {
                if (value)
                {
                    projectSharingContol |= ProjectSharingControl.TeamEditorsCanShare;
                }
                else
                {
                    projectSharingContol &= ~ProjectSharingControl.TeamEditorsCanShare;
                }
            }
        }

        public bool ExternalEditorsCanShare
        {
            get
            {
                return projectSharingContol.HasFlag(ProjectSharingControl.ExternalEditorsCanShare);
            }

            set
            {
                if (value)
                {
                    projectSharingContol |= ProjectSharingControl.ExternalEditorsCanShare;
                }
                else
                {
                    projectSharingContol &= ~ProjectSharingControl.ExternalEditorsCanShare;
                }
            }
        }

        public bool TeamViewersCanDownload
        {
            get
            {
                return projectSharingContol.HasFlag(ProjectSharingControl.TeamViewersCanDownload);
            }

            set
            {
                if (value)
                {
                    projectSharingContol |= ProjectSharingControl.TeamViewersCanDownload;
                }
                else
                {
                    projectSharingContol &= ~ProjectSharingControl.TeamViewersCanDownload;
                }
            }
        }

        public bool ExternalViewersCanDownload
        {
            get
            {
                return projectSharingContol.HasFlag(ProjectSharingControl.ExternalViewersCanDownload);
            }

            set
            {
                if (value)
                {
                    projectSharingContol |= ProjectSharingControl.ExternalViewersCanDownload;
                }
                else
                {
                    projectSharingContol &= ~ProjectSharingControl.ExternalViewersCanDownload;
                }
            }
        }

        /// <summary>
        /// Read from the connection provider on every get; nothing here raises a change
        /// notification for it.
        /// </summary>
        public bool IsWorkspace
        {
            get { return this.connectionProvider.IsWorkspace; }
        }

        public bool IsSnapshot
        {
            get => this.isSnapshot;
            set => this.Set(ref this.isSnapshot, value, nameof(this.IsSnapshot));
        }

        /// <summary>
        /// Which enum is returned depends only on IsSnapshot, so an instance initialised for
        /// Project returns projectSharingContol.
        /// </summary>
        public int GetResult()
        {
            if (IsSnapshot)
            {
                return (int)snapshotSharingControl;
            }

            return (int)projectSharingContol;
        }
    }
    /// <summary>
    /// Returns the progress template for search-progress items and the suggestion template for
    /// every other item, including null.
    /// </summary>
    public class ComboSuggestionTemplateSelector : System.Windows.Controls.DataTemplateSelector
    {
        public System.Windows.DataTemplate SuggestionItemTemplate { get; set; }
        public System.Windows.DataTemplate ProgressItemTemplate { get; set; }

        public override System.Windows.DataTemplate SelectTemplate(object item, System.Windows.DependencyObject container)
        {
            if (item is Common.ProjectSharing.SearchProgressShareMembersViewModel)
            {
                return this.ProgressItemTemplate;
            }

            return this.SuggestionItemTemplate;
        }
    }
}
