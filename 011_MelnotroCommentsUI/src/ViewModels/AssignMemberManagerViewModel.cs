/*
 * Holds the assign and pending-assign state behind a member picker and runs the user searches that
 * fill it. Opening either search popup starts SearchUsers, which takes one of two paths: it looks
 * up the user IDs the comment service reports, or it runs an organization search and an external
 * search in parallel and merges them by ID. Both commands pass the clicked member, or else the
 * first suggestion, to AssignTo. AssignTo sets Assignee or PendingAssignee and raises
 * AssignCompleted. IsAllowedAssignTo and the caption strings are worked out on each read from the
 * project's offline state and the logged-in user IDs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;

using Melnotro.Comments.Contracts;
using Melnotro.Comments.Contracts.DataProvider;
using Melnotro.Comments.Contracts.Model;
using Melnotro.Comments.Contracts.Services;
using Melnotro.Comments.Helpers;
using Melnotro.Comments.UI.Models;
using Melnotro.Controls.Wpf;

using Autofac;

namespace Melnotro.Comments.UI.ViewModels
{
    public class AssignMemberManagerViewModel : MemberSearchBaseViewModel
    {
        private readonly IComponentContext container;
        private readonly IUserManagerService userManagerService;
        private readonly IUserConnectionsProvider connectionsProvider;
        private readonly IProjectCommentServiceInternal commentsProvider;
        private bool isAssigneeSearchOpen;
        private bool isPendingAssigneeSearchOpen;
        private bool isAssignedOrReAssigned;

        private MentionMemberViewModel assignee;
        private MentionMemberViewModel pendingAssignee;

        /// <summary>
        /// Shared by overlapping workspace searches: each new search cancels the previous source
        /// and stores its own, so only the latest call keeps its results.
        /// </summary>
        private CancellationTokenSource mentionsCancellationSource;

        public event EventHandler<AssignCompletedEventArgs> AssignCompleted;

        public AssignMemberManagerViewModel(
            IProjectCommentServiceInternal commentsProvider,
            IComponentContext container,
            IUserManagerService userManagerService,
            IUserConnectionsProvider connectionsProvider)
        {
            this.commentsProvider = commentsProvider;

            this.container = container;
            this.userManagerService = userManagerService;
            this.connectionsProvider = connectionsProvider;

            this.ApplyAssignCommand = new RelayCommand<object>(this.OnAssign);
            this.ApplyPendingAssignCommand = new RelayCommand<object>(this.OnAssignPending);
        }

        public ICommand ApplyAssignCommand { get; }

        public ICommand ApplyPendingAssignCommand { get; }

        /// <summary>
        /// If the parameter is not a member view model, the first suggestion is used. If there are
        /// no suggestions, AssignTo is not called and AssignCompleted is not raised.
        /// </summary>
        private void OnAssign(object parameter)
        {
            this.IsAssigneeSearchOpen = false;
            if (parameter is MentionMemberViewModel)
            {
                this.AssignTo(parameter as MentionMemberViewModel);
                return;
            }

            if (this.SuggestedMembers.Count > 0)
            {
                this.AssignTo(this.SuggestedMembers.FirstOrDefault());
            }
        }


        private void OnAssignPending(object parameter)
        {
            this.IsPendingAssigneeSearchOpen = false;
            if (parameter is MentionMemberViewModel)
            {
                this.AssignTo(parameter as MentionMemberViewModel, isPending: true);
                return;
            }

            if (this.SuggestedMembers.Count > 0)
            {                
                this.AssignTo(this.SuggestedMembers.FirstOrDefault(), isPending: true);
            }
        }

        /// <summary>
        /// Assignee is left as it is here; only the pending choice is cleared and both popups are
        /// closed.
        /// </summary>
        internal override void Reset()
        {
            base.Reset();
            this.PendingAssignee = null;
            this.IsPendingAssigneeSearchOpen = false;
            this.IsAssigneeSearchOpen = false;
        }

        public bool IsAssigned
        {
            get => this.Assignee != null;
        }

        public bool IsAssigneeSearchOpen
        {
            get => this.isAssigneeSearchOpen;
            // Only a change from closed to open clears SearchText and starts a search, with no
            // keyboard delay. Any other set, including closing or setting true while already open,
            // stores the value and empties SuggestedMembers.
            set
            {
                if (value && !this.isAssigneeSearchOpen)
                {
                    this.SearchText = null;
                    this.SetAndRunTask(ref this.isAssigneeSearchOpen, value, () => this.SearchUsers(false), nameof(this.IsAssigneeSearchOpen));
                }
                else
                {
                    this.Set(ref this.isAssigneeSearchOpen, value, nameof(this.IsAssigneeSearchOpen));
                    this.SuggestedMembers.Clear();
                }
            }
        }

        public bool IsPendingAssigneeSearchOpen
        {
            get => this.isPendingAssigneeSearchOpen;
            set
            {
                // Follows the same open and close rules as IsAssigneeSearchOpen, but for the
                // pending-assignee popup.
                if (value && !this.isPendingAssigneeSearchOpen)
                {
                    this.SearchText = null;
                    this.SetAndRunTask(ref this.isPendingAssigneeSearchOpen, value, () => this.SearchUsers(false), nameof(this.IsPendingAssigneeSearchOpen));
                }
                else
                {
                    this.Set(ref this.isPendingAssigneeSearchOpen, value, nameof(this.IsPendingAssigneeSearchOpen));
                    this.SuggestedMembers.Clear();
                }
            }
        }

        public bool IsAssignedOrReAssigned
        {
            get => this.isAssignedOrReAssigned;
            set => this.Set(ref this.isAssignedOrReAssigned, value);
        }

        public MentionMemberViewModel Assignee
        {
            get => this.assignee;
            set
            {
                // The Assignee setter signals IsAssigned but not IsAllowedAssignTo, which is why
                // LoadAssignee raises that one itself.
                this.Set(ref this.assignee, value);
                this.RaisePropertyChanged(nameof(this.IsAssigned));
            }
        }
        
        public MentionMemberViewModel PendingAssignee
        {
            get => this.pendingAssignee;
            set
            {
                this.Set(ref this.pendingAssignee, value);
                this.RaisePropertyChanged(nameof(this.PendingAssigneeDisplayString));
                this.RaisePropertyChanged(nameof(this.IsAllowedAssignTo));
            }
        }

        public bool IsAllowedAssignTo
        {
            // Worked cases: offline gives false; no assignee gives true; assigned to someone else
            // gives true. Assigned to you gives false when there is no pending assignee or the
            // pending assignee is also you. It gives true when the pending assignee is another
            // user.
            get
            {
                if (this.commentsProvider.ProjectInfo.IsOffline)
                {
                    return false;
                }

                if (!this.IsAssigned)
                {
                    return true;
                }
                if (this.IsYou(this.Assignee?.MemberID))
                {
                    if (this.PendingAssignee == null)
                    {
                        return false;
                    }
                    else if (this.IsYou(this.PendingAssignee.MemberID))
                    {
                        return false;
                    }
                    return true;
                }

                return true;
            }
        }

        public string PendingAssigneeDisplayString
        {
            get
            {
                // A null pending assignee and a pending assignee who is one of the logged-in users
                // both show as "Me".
                if (this.PendingAssignee != null && !this.IsYou(this.PendingAssignee.MemberID))
                {
                    return this.PendingAssignee.MemberNameString;
                }

                return "Me";
            }
        }

        public string AssignedCaption
        {
            get
            {
                return this.BuildAssignedCaption();
            }
        }

        /// <summary>
        /// For example, an assigned thread with the lightweight-tasks feature gives "Reassign a
        /// task to ", and an unassigned thread without it gives "Assign to ". Both keep the
        /// trailing space.
        /// </summary>
        private string BuildAssignedCaption()
        {
            StringBuilder caption = new StringBuilder();
            caption.Append(this.IsAssigned ? "Reassign " : "Assign ");
            if (this.connectionsProvider.IsLightWeightTasksFeatureAvailable)
            {
                caption.Append("a task ");
            }

            caption.Append("to ");
            return caption.ToString();
        }

        private bool IsYou(string userId)
        {
            // A null or empty ID is never treated as you. Otherwise it matches if
            // CommonHelper.SameText holds against any of the logged-in IDs.
            return !string.IsNullOrEmpty(userId) && this.connectionsProvider.GetLoggedInUserIDs().Any(id => CommonHelper.SameText(id, userId));
        }

        /// <summary>
        /// Returns without change when the ID is empty or project info is missing. If none of the
        /// returned users matches the ID, the chosen slot is set to null.
        /// </summary>
        internal async void LoadAssignee(string assigneeID, bool isActualAssignee)
        {
            if (string.IsNullOrEmpty(assigneeID))
            {
                return;
            }

            if (this.commentsProvider?.ProjectInfo == null)
            {
                return;
            }

            var users = await this.userManagerService.GetUsersInfoByID(new[] { assigneeID }, this.commentsProvider.ProjectInfo);
            // Each returned user is wrapped in a container-built view model and marked as a tenant
            // member. The first one whose profile matches the requested ID is picked.
            var assignedUser = users.Select(u => this.container.Resolve<MentionMemberViewModel>(new PositionalParameter(0, new UserMentionInfo(u, true))))
                .FirstOrDefault(m => m.UserProfile.IsUser(assigneeID));

            if (isActualAssignee)
            {
                this.Assignee = assignedUser;
            }
            else
            {
                this.PendingAssignee = assignedUser;
            }

            this.RaisePropertyChanged(nameof(this.IsAllowedAssignTo));
        }

        /// <summary>
        /// A null member leaves both slots as they are, but SearchText is still cleared and
        /// AssignCompleted is still raised.
        /// </summary>
        private void AssignTo(MentionMemberViewModel mentionMember, bool isPending = false)
        {
            if (mentionMember != null)
            {
                if (isPending)
                {
                    this.PendingAssignee = mentionMember;
                }
                else
                {
                    this.Assignee = mentionMember;
                }
            }

            this.SearchText = null;
            var args = new AssignCompletedEventArgs(isPending);
            this.AssignCompleted?.Invoke(this, args);
        }

        protected override async Task SearchUsers(bool useKeyboardDelay = true)
        {
            // Projects shared with the current user search only among the users the comment
            // service already knows about. Other projects search the organization and external
            // users.
            if (this.commentsProvider.ProjectInfo.IsSharedWithMe)
            {
                await this.InvokeMemberSearch(this.SearchAsExternalUser, useKeyboardDelay);
            }
            else
            {
                await this.InvokeMemberSearch(this.SearchAsWorkspaceUser, useKeyboardDelay);
            }
        }

        private async Task<List<MentionMemberViewModel>> SearchAsExternalUser()
        {
            List<MentionMemberViewModel> result = new List<MentionMemberViewModel>();
            // When there are no IDs, the result is an empty list and the user service is not
            // called.
            IEnumerable<string> userIDs = this.commentsProvider.GetUserIDs();
            if (userIDs.Any())
            {
                var serverUsers = await this.userManagerService.GetUsersInfoByID(userIDs.ToArray(), this.commentsProvider.ProjectInfo);
                // These users are marked as not tenant members, unlike those built in
                // LoadAssignee.
                var users = serverUsers.Select(user => new UserMentionInfo(user, isTennantMember: false));

                result.AddRange(users.Select(user => this.container.Resolve<MentionMemberViewModel>(new PositionalParameter(0, user))));
            }

            return result;
        }

        private async Task<List<MentionMemberViewModel>> SearchAsWorkspaceUser()
        {
            List<MentionMemberViewModel> result = new List<MentionMemberViewModel>();

            // The local copy below is what the later cancellation check reads. The field itself
            // can be replaced by a newer search while this one awaits.
            this.mentionsCancellationSource?.Cancel();

            this.mentionsCancellationSource = new CancellationTokenSource();
            var cancellationSource = this.mentionsCancellationSource;

            List<Task<IEnumerable<MentionMemberInfo>>> listTasks = new List<Task<IEnumerable<MentionMemberInfo>>>();
            // The token only keeps the work from starting if it is cancelled first. Both searches
            // read SearchText when their tasks run.
            var taskExecuteLogin = Task.Run(() => this.userManagerService.SearchServerOrganizationUsersAsync(this.SearchText, this.commentsProvider.ProjectInfo), this.mentionsCancellationSource.Token);
            listTasks.Add(taskExecuteLogin);

            var taskExecuteExternal = Task.Run(() => this.userManagerService.SearchExternalUsersAsync(this.SearchText, this.commentsProvider.ProjectInfo), this.mentionsCancellationSource.Token);
            listTasks.Add(taskExecuteExternal);

            await Task.WhenAll(listTasks);

            // This call's own source is cancelled once a newer search starts, so a superseded call
            // returns an empty list instead of stale results.
            if (cancellationSource.IsCancellationRequested)
            {
                return result;
            }

            // Results are merged into one entry per user ID. The organization task is added first,
            // so an external result with the same ID replaces it.
            Dictionary<string, MentionMemberInfo> resultCombined = new Dictionary<string, MentionMemberInfo>();

            foreach (Task<IEnumerable<MentionMemberInfo>> task in listTasks)
            {
                this.HandleSearchResult(task, resultCombined);
            }

            var users = resultCombined.Select(m => this.container.Resolve<MentionMemberViewModel>(new PositionalParameter(0, m.Value)));

            result.AddRange(users);

            return result;
        }

        /// <summary>
        /// Only tasks that are not faulted are read. Only entries that are UserMentionInfo with a
        /// non-null UserInfo are kept, keyed by their ID.
        /// </summary>
        private void HandleSearchResult(Task<IEnumerable<MentionMemberInfo>> task, Dictionary<string, MentionMemberInfo> resultCombined)
        {
            if (resultCombined == null)
            {
                resultCombined = new Dictionary<string, MentionMemberInfo>();
            }

            if (task?.IsFaulted == false)
            {
                foreach (MentionMemberInfo user in task.Result)
                {
                    if (user is UserMentionInfo userMention && userMention.UserInfo != null)
                    {
                        resultCombined[userMention.ID] = user;
                    }
                }
            }
        }
    }
}
