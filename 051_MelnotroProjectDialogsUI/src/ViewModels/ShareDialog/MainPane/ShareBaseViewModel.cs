/*
 * Provides a base for share dialog panes. InitializeAsync wraps the subclass's DoInitializeAsync
 * with busy and error state, cancels any earlier run and exposes a Completion task for the latest
 * call. DoInitializeAsync runs until one call succeeds, and later calls only repeat the busy and
 * completion cycle. Subclasses report their action buttons through RaiseShareActionStatus using
 * ShareActionStatusArg factories, and they can use the email and company-policy helpers.
 */
using System;
using System.Linq;
using System.Net.Mail;
using System.ServiceModel;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using Melnotro.Common.Wpf.Extensions;
using Melnotro.Controls.Wpf;
using Melnotro.Dxp.Classes;
using Melnotro.Dxp.Classes.Utils;
using Melnotro.ProjectDialogs.Interfaces;
using Melnotro.ProjectDialogs.Interfaces.Dto;
using Melnotro.ProjectDialogs.UI.ViewModels.Common;
using RT_ClientServerInterface;

namespace Melnotro.ProjectDialogs.UI.ViewModels.ShareDialog.MainPane
{
    public abstract class ShareBaseViewModel : Melnotro365ViewModel
    {
        /// <summary>
        /// Given to subclasses for their own project lookups.
        /// </summary>
        protected readonly IProjectsProvider ProjectsProvider;

        private bool isBusy;
        private bool isError;
        private string errorMessage;
        /// <summary>
        /// Belongs to the most recent InitializeAsync call. Each new call cancels it and replaces
        /// it.
        /// </summary>
        private CancellationTokenSource cancellationSource;
        private TaskCompletionSource<object> completionSource;
        /// <summary>
        /// Set only after DoInitializeAsync finishes without an exception, so a failed
        /// initialization is tried again on the next call.
        /// </summary>
        private bool isInitialized;

        protected ShareBaseViewModel(IActiveConnectionProvider connectionProvider, IMainDialogService dialogService, IProjectService projectService,
            IProjectsProvider projectsProvider) : base(connectionProvider, dialogService, projectService)
        {
            ShowAdvancedSharingSettingsCommand = new SimpleCommand(ShowAdvancedSharingSettings);

            ProjectsProvider = projectsProvider;
        }

        public bool IsBusy
        {
            get { return isBusy; }
            set
            {
                Set(ref isBusy, value);
            }
        }

        public bool IsError
        {
            get { return isError; }
            set
            {
                Set(ref isError, value);
            }
        }

        public string ErrorMessage
        {
            get { return errorMessage; }
            set
            {
                Set(ref errorMessage, value);
            }
        }

        public virtual ShareProjectModel Model { get; protected set; }

        /// <summary>
        /// Name of the workspace whose Id matches Model.VaultGuid, ignoring case. It is null when
        /// there are no connections or no match.
        /// </summary>
        public override string ProjectWorkspaceName => WorkspaceConnections?.FirstOrDefault(ws => string.Equals(ws.Model.Id, Model.VaultGuid, StringComparison.OrdinalIgnoreCase))?.Model.Name;

        public virtual CancellationTokenSource CancellationSource => cancellationSource;

        /// <summary>
        /// Runs DoResetStateAsync with a fresh token that CancellationSource does not expose, so
        /// InitializeAsync cannot cancel a reset. Exceptions from the reset reach the caller.
        /// </summary>
        internal async Task ResetStateAsync()
        {
            var localCancellationSource = new CancellationTokenSource();
            try
            {
                await DoResetStateAsync(localCancellationSource.Token);
            }
            finally
            {
                var localCompletitionSource = new TaskCompletionSource<object>();
                if (!localCancellationSource.IsCancellationRequested)
                {
                    localCompletitionSource.TrySetResult(null);
                }
                else
                {
                    localCompletitionSource.TrySetCanceled();
                }
            }
        }

        /// <summary>
        /// Null until InitializeAsync is first called.
        /// </summary>
        public Task Completion => completionSource?.Task;

        public ICommand ShowAdvancedSharingSettingsCommand { get; }

        internal async Task InitializeAsync(object parameters)
        {
            // The new sources are stored before the old token is cancelled. When an earlier run
            // ends, its finally block sees cancellation, marks its own task canceled and leaves
            // IsBusy and the new Completion to the latest call.
            var localCompletitionSource = new TaskCompletionSource<object>();
            completionSource = localCompletitionSource;
            var localCancellationSource = new CancellationTokenSource();
            cancellationSource?.Cancel();
            cancellationSource = localCancellationSource;
            IsBusy = true;
            IsError = false;
            try
            {
                // Once initialized, later calls skip the subclass work but still set and clear
                // IsBusy and complete Completion.
                if (!isInitialized)
                {
                    await DoInitializeAsync(cancellationSource.Token, parameters);
                    isInitialized = true;
                }
            }
            catch (Exception e)
            {
                IsError = true;
                ErrorMessage = e.Message;
            }
            finally
            {
                if (!localCancellationSource.IsCancellationRequested)
                {
                    IsBusy = false;
                    localCompletitionSource.TrySetResult(null);
                }
                else
                {
                    localCompletitionSource.TrySetCanceled();
                }
            }
        }

        /// <summary>
        /// Subclasses raise this through RaiseShareActionStatus.
        /// </summary>
        public event EventHandler<ShareActionStatusArg> OnShareActionStatus;

        protected abstract void ShowAdvancedSharingSettings();

        protected abstract Task DoInitializeAsync(CancellationToken cancellationToken, object parameters);

        protected abstract Task DoResetStateAsync(CancellationToken cancellationToken);

        protected virtual void RaiseShareActionStatus(ShareActionStatusArg arg)
        {
            OnShareActionStatus?.Invoke(this, arg);
        }

        protected bool CheckCompanyPolicySharing()
        {
            return ConnectionProvider.IsAllowedMelnotroCloud;
        }

        protected bool IsValidEmail(string email)
        {
            try
            {
                var addr = new MailAddress(email);
                return addr.Address == email;
            }
            catch
            {
                return false;
            }
        }
    }

    /// <summary>
    /// Built only through the static factories. The three named ones set ActionName to Share, Save
    /// or Send, and UpdateStateShareAction leaves it null.
    /// </summary>
    public class ShareActionStatusArg : EventArgs
    {
        public const string ShareActionName = "Share";
        public const string SaveActionName = "Save";
        public const string SendActionName = "Send";

        private ShareActionStatusArg(string actionName, bool isShown, bool isEnableSend, bool isEnableCancel)
        {
            IsShown = isShown;
            IsEnableSend = isEnableSend;
            IsEnableCancel = isEnableCancel;
            ActionName = actionName;
        }

        public bool IsShown { get; }

        public string ActionName { get; }

        public bool IsEnableSend { get; }

        public bool IsEnableCancel { get; }

        public static ShareActionStatusArg UpdateStateShareAction(bool isShown, bool isEnableSend, bool isEnableCancel)
        {
            return new ShareActionStatusArg(null, isShown, isEnableSend, isEnableCancel);
        }

        public static ShareActionStatusArg CreateShareAction(bool isShown, bool isEnableSend, bool isEnableCancel)
        {
            return new ShareActionStatusArg(ShareActionName, isShown, isEnableSend, isEnableCancel);
        }

        public static ShareActionStatusArg CreateSaveAction(bool isShown, bool isEnableSend, bool isEnableCancel)
        {
            return new ShareActionStatusArg(SaveActionName, isShown, isEnableSend, isEnableCancel);
        }

        public static ShareActionStatusArg CreateSendAction(bool isShown, bool isEnableSend, bool isEnableCancel)
        {
            return new ShareActionStatusArg(SendActionName, isShown, isEnableSend, isEnableCancel);
        }
    }
}
