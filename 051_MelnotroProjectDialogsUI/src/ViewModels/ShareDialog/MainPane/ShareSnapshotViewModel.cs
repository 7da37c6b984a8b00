/*
 * Shares a project snapshot by e-mail and tracks whether the send action may be offered.
 * DoInitializeAsync takes the dialog's ShareProjectModel, copies its name into Title and its users
 * into Emails, and every later change to Emails re-evaluates the send state. ShareViaEmail packs
 * the project and renders its preview from Model.ProjectFullPath, then passes them to the
 * IA365Service call with Title, Comment, the addresses and SharingControl. IsBusy is held for the
 * whole share and keeps sending disabled until it ends. ShowAdvancedSharingSettings lets a dialog
 * change SharingControl before the share.
 */
namespace Melnotro.ProjectDialogs.UI.ViewModels.ShareDialog.MainPane
{
    using System.Collections.ObjectModel;
    using System.Linq;
    using System.Threading;
    using System.Threading.Tasks;
    using Autofac;
    using Melnotro.ProjectDialogs.Interfaces;
    using Melnotro.ProjectDialogs.Interfaces.Dto;
    using Melnotro.ProjectDialogs.UI.ViewModels.ShareDialog.Enums;
    using Melnotro.Sdk.DxpAppServer.SharingServiceProxy;

    /// <summary>
    /// Sends a snapshot of the project to the web: the packed project and its preview are
    /// uploaded and the people whose e-mail addresses are given are invited to see it.
    /// </summary>
    public class ShareSnapshotViewModel : ShareBaseViewModel
    {
        private readonly IA365Service a365Service;
        private readonly ILifetimeScope scope;
        private string title;
        private string comment;

        public ShareSnapshotViewModel(IActiveConnectionProvider connectionProvider, IMainDialogService dialogService, IProjectService projectService,
                                      IProjectsProvider projectsProvider, IA365Service a365Service, ILifetimeScope scope)
            : base(connectionProvider, dialogService, projectService, projectsProvider)
        {
            this.a365Service = a365Service;
            this.scope = scope;
            // Any add, remove or clear of Emails re-runs the send check, so the send action
            // follows the list without extra calls.
            Emails.CollectionChanged += (s, e) => RaiseSendStatus();
        }

        public ObservableCollection<string> Emails { get; } = new ObservableCollection<string>();

        public SharingControl SharingControl { get; set; }

        public string Title
        {
            get => title;
            set => Set(ref title, value);
        }

        public string Comment
        {
            get => comment;
            set => Set(ref comment, value);
        }

        /// <summary>
        /// Returns the address of the snapshot on the web.
        /// </summary>
        public async Task<string> ShareViaEmail()
        {
            // Busy is set first so that any send check made during the share reports sending as
            // disabled.
            IsBusy = true;
            RaiseShareActionStatus(ShareActionStatusArg.UpdateStateShareAction(true, false, false));
            try
            {
                // Packing and preview run before the first await and both need Model, so
                // DoInitializeAsync must have run.
                var packedProject = ProjectService.PackProject(Model.ProjectFullPath);
                var preview = ProjectService.GenerateProjectPreview(Model.ProjectFullPath);
                // The address list is taken as an array at this moment, so edits made during the
                // upload do not change who is invited.
                return await a365Service.ShareWithInvitationAsync(packedProject, preview, Title, Comment, Emails.ToArray(), SharingControl);
            }
            finally
            {
                // Runs on success and on failure, so a failed pack or upload still re-enables
                // sending while the exception reaches the caller.
                IsBusy = false;
                RaiseSendStatus();
            }
        }

        protected override void ShowAdvancedSharingSettings()
        {
            // A new dialog comes from the scope on every call; SharingControl travels to it as an
            // int and its result is cast back, so the result must be a SharingControl value.
            var dialog = scope.Resolve<AdvancedSharingSettingsDialog>();
            dialog.Initialize((int)SharingControl, ShareCategoryType.Snapshot);
            // ShowDialog gives a bool?, and only true keeps the result; cancelling or closing
            // leaves SharingControl as it was.
            if (dialog.ShowDialog() == true)
                SharingControl = (SharingControl)dialog.GetResult();
        }

        protected override Task DoInitializeAsync(CancellationToken cancellationToken, object parameters)
        {
            // The parameters must be a ShareProjectModel; any other object makes the cast throw.
            Model = (ShareProjectModel)parameters;
            Title = Model.ProjectName;
            // A null user list adds nothing; each Add raises CollectionChanged, so the send check
            // also runs once per address.
            foreach (var user in Model.UsersToShare ?? Enumerable.Empty<string>())
                Emails.Add(user);
            // Needed for an empty list, where no CollectionChanged event fires.
            RaiseSendStatus();
            return Task.FromResult(true);
        }

        protected override Task DoResetStateAsync(CancellationToken cancellationToken)
        {
            return Task.FromResult(true);
        }

        /// <summary>
        /// Sending needs at least one address, and every address must be a whole e-mail address.
        /// </summary>
        private void RaiseSendStatus()
        {
            RaiseShareActionStatus(ShareActionStatusArg.CreateSendAction(true, Emails.Any() && Emails.All(IsValidEmail) && !IsBusy, true));
        }
    }
}
