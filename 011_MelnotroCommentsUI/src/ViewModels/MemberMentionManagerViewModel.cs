/*
 * Tracks an '@' mention as it is typed into a comment text box, turns the text after the '@' into
 * a member search shown in a suggestions popup, and on Return replaces the typed fragment with the
 * chosen member's placeholder. The flow is: Shift+2 runs OnStartMention, which records where the
 * '@' lands and enters mention mode. Each RawText assignment then derives SearchText from the text
 * between that '@' and the caret. SearchUsers fills the popup, and OnEndMention picks a member and
 * calls InsertMention. mentionStartIndex, targetTextBox and IsMentionMode are shared by all these
 * steps. Later, GetAddedMentions and CheckInviteUsersAsync turn the inserted placeholders into
 * Mention records and check each member's project access.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Net.Mail;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Input;
using Autofac;
using Melnotro.Comments.Contracts.DataProvider;
using Melnotro.Comments.Contracts.Model;
using Melnotro.Comments.Contracts.Services;
using Melnotro.Comments.Helpers;
using Melnotro.Comments.UI.Models;
using Melnotro.Comments.UI.Utilities;
using Melnotro.Controls.Wpf;
using Melnotro.Dxp.Classes;

namespace Melnotro.Comments.UI.ViewModels
{
    public class MemberMentionManagerViewModel : MemberSearchBaseViewModel
    {
        private readonly IComponentContext container;
        private readonly IUserManagerService userManagerService;
        private IProjectCommentServiceInternal commentsProvider;

        private CancellationTokenSource mentionsCancellationSource;
        /// <summary>
        /// Index in rawText of the '@' that began the current mention. Set once per mention in
        /// OnStartMention and read by the RawText setter and InsertMention.
        /// </summary>
        private int mentionStartIndex;
        /// <summary>
        /// Caret position just after the last inserted placeholder, including its trailing space.
        /// </summary>
        private int mentionEndIndex;

        private bool isMentionMode;
        private bool isMentionsPopupOpen;

        /// <summary>
        /// Text box captured from the start command's parameter. IsMentionMode rewrites its
        /// InputBindings, and InsertMention moves its caret.
        /// </summary>
        private Melnotro.Controls.Wpf.TextBox targetTextBox;
        private Popup suggestionsPopup;

        private string rawText;

        /// <summary>
        /// MentionedUsers is the default view over InsertedMentions, filtered by
        /// AssigneeSelectionFilter. Groups and members without a usable ID stay in InsertedMentions
        /// but are hidden from the view.
        /// </summary>
        public MemberMentionManagerViewModel(IProjectCommentServiceInternal commentsProvider, IComponentContext container, IUserManagerService userManagerService)
        {
            this.commentsProvider = commentsProvider;
            this.container = container;
            this.userManagerService = userManagerService;

            this.StartMentionPatternCommand = new RelayCommand<object>(this.OnStartMention);
            this.EndMentionPatternCommand = new SimpleCommand(this.OnEndMention);
            this.NavigateSuggestionsPopupCommand = new RelayCommand<Key>(this.OnNavigateSuggestionsPopup);
            this.SuggestionsPopupOpenCommand = new RelayCommand<object>(this.OnSuggestionsPopupOpen);

            this.InsertedMentions = new ObservableCollectionEx<MentionMemberViewModel>();
            this.MentionedUsers = CollectionViewSource.GetDefaultView(this.InsertedMentions);
            this.MentionedUsers.Filter = this.AssigneeSelectionFilter;
            this.MentionedUsers.CollectionChanged += this.MentionedUsersChanged;
        }

        /// <summary>
        /// Any change to the filtered view can flip IsEmptyMentionedUsers, so bindings on it are
        /// refreshed here.
        /// </summary>
        private void MentionedUsersChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            this.OnPropertyChanged(nameof(this.IsEmptyMentionedUsers));
        }

        #region Suggestions Popup Navigation

        /// <summary>
        /// The view passes its popup when the popup opens. It is kept so that keyboard navigation
        /// can find the ListBox inside it.
        /// </summary>
        private void OnSuggestionsPopupOpen(object obj)
        {
            if (obj is Popup popup)
            {
                this.suggestionsPopup = popup;
            }
        }

        /// <summary>
        /// Selection wraps at both ends. With 3 items, Up from index 0 goes to 2 and Down from
        /// index 2 goes to 0. With no selection (-1), Up goes to the last item and Down goes to 0.
        /// Nothing happens unless mention mode is on and the popup is open.
        /// </summary>
        private void OnNavigateSuggestionsPopup(Key direction)
        {
            if (!this.IsMentionMode || !this.isMentionsPopupOpen)
            {
                return;
            }

            if (this.suggestionsPopup != null)
            {
                var listBox = this.suggestionsPopup.Child.FindChild<ListBox>();
                if (listBox != null && listBox.Items.Count > 0)
                {
                    int currentIndex = listBox.SelectedIndex;
                    int lastIndex = listBox.Items.Count - 1;
                    switch (direction)
                    {
                        case Key.Up:
                            listBox.SelectedIndex = currentIndex <= 0 ? lastIndex : currentIndex - 1;
                            break;
                        case Key.Down:
                            listBox.SelectedIndex = currentIndex == lastIndex ? 0 : currentIndex + 1;
                            break;
                    }

                    (listBox.ItemContainerGenerator.ContainerFromItem(listBox.SelectedItem) as FrameworkElement)?.BringIntoView();
                }
            }
        }

        #endregion

        /// <summary>
        /// The provider is replaced only when none is set or the new one belongs to a different
        /// project. For the same project the existing instance is kept.
        /// </summary>
        internal void SetCommentsProvider(IProjectCommentServiceInternal commentsProvider)
        {
            if (this.commentsProvider == null || !this.commentsProvider.ProjectInfo.Equals(commentsProvider.ProjectInfo))
            {
                this.commentsProvider = commentsProvider;
            }
        }

        /// <summary>
        /// Accepts only user-type members whose ID is neither null, empty nor rejected by
        /// CommonHelper.IsNullOrEmptyGuid. InsertMention uses the same test to decide whether
        /// UserMentionAdded fires.
        /// </summary>
        private bool AssigneeSelectionFilter(object obj)
        {
            return obj is MentionMemberViewModel vm && vm.MemberType == Melnotro.Sdk.DxpAppServer.Common.AclTrusteeType.User && !string.IsNullOrEmpty(vm.MemberID) && !CommonHelper.IsNullOrEmptyGuid(vm.MemberID);
        }

        public ICollectionView MentionedUsers { get; }

        public ObservableCollectionEx<MentionMemberViewModel> InsertedMentions { get; }

        public RelayCommand<object> StartMentionPatternCommand { get; }

        public ICommand EndMentionPatternCommand { get; }

        public ICommand NavigateSuggestionsPopupCommand { get; }

        public RelayCommand<object> SuggestionsPopupOpenCommand { get; }

        /// <summary>
        /// The Shift+2 key binding handles the keystroke, so an '@' text input is raised on the box
        /// afterwards to make the character still appear. The caret index is read before that, so
        /// mentionStartIndex is the position the '@' is written to. Mention mode is entered only if
        /// the provider supports the Comments 2.0 feature; otherwise the '@' stays plain text.
        /// </summary>
        private void OnStartMention(object arg)
        {
            if (arg is Melnotro.Controls.Wpf.TextBox textBox)
            {
                this.targetTextBox = textBox;
                // If mention mode is already on, the original start index is kept.
                if (this.IsMentionMode == false)
                {
                    this.mentionStartIndex = this.targetTextBox.CaretIndex;
                    this.IsMentionMode = this.commentsProvider?.IsComments20FeatureSupported ?? false;
                }

                this.targetTextBox.RaiseEvent(new TextCompositionEventArgs(InputManager.Current.PrimaryKeyboardDevice, new TextComposition(InputManager.Current, this.targetTextBox, "@"))
                {
                    RoutedEvent = TextCompositionManager.TextInputEvent,
                });
            }
        }

        /// <summary>
        /// Picks the member in this order: the selected suggestion, then the only suggestion, then
        /// the first suggestion matching the trimmed search text, then an ad-hoc member built from
        /// the text parsed as a mail address.
        /// </summary>
        private void OnEndMention()
        {
            if (this.IsMentionMode)
            {
                this.IsMentionsPopupOpen = false;
                MentionMemberViewModel mentionUser = null;
                if (this.SelectedMentionMember != null)
                {
                    mentionUser = this.SelectedMentionMember;
                }
                else
                {
                    if (this.SuggestedMembers.Count == 1)
                    {
                        mentionUser = this.SuggestedMembers.First();
                    }
                    else
                    {
                        var mentionSearchTxt = this.SearchText.Trim(' ');
                        mentionUser = this.SuggestedMembers.FirstOrDefault(suggestion => suggestion.IsMatch(mentionSearchTxt));

                        if (mentionUser == null)
                        {
                            // MailAddress throws on text that is not a valid address. In that case
                            // nothing is inserted, mention mode stays on, and focus is not
                            // restored.
                            try
                            {
                                var mailAddress = new MailAddress(mentionSearchTxt);
                                // The ad-hoc member gets Guid.Empty as its ID and the parsed
                                // address as both name and email. CheckInviteUsersAsync later
                                // fills in the server ID by matching that name.
                                mentionUser = new MentionMemberViewModel(new UserMentionInfo(new UserProfileInfo() { UserID = string.Format("{0}", Guid.Empty), UserName = mailAddress.Address, EmailAddress = mailAddress.Address }, false), this.container);
                            }
                            catch
                            {
                                return;
                            }
                        }
                    }
                }

                this.InsertMention(mentionUser);
                // Leaving mention mode swaps the Return/Up/Down bindings back to the Shift+2 start
                // binding.
                this.IsMentionMode = false;
            }

            // Focus goes back to the text box so typing can continue after the mention.
            if (this.targetTextBox != null)
            {
                this.targetTextBox.Focus();
            }
        }

        /// <summary>
        /// Mention mode is switched off before RawText is cleared. The setter then skips its
        /// mention checks and only raises RawTextChanged.
        /// </summary>
        internal override void Reset()
        {
            base.Reset();
            this.IsMentionMode = false;
            this.IsMentionsPopupOpen = false;
            this.RawText = string.Empty;
            this.InsertedMentions.Clear();
            this.SelectedMentionMember = null;
            if (this.targetTextBox != null)
            {
                this.targetTextBox.Text = string.Empty;
            }
        }

        /// <summary>
        /// Only members whose placeholder still occurs in RawText (case-insensitive) are returned.
        /// A mention the user deleted from the text stays in InsertedMentions but is dropped here.
        /// Groups and ad-hoc address members are included.
        /// </summary>
        internal IEnumerable<Mention> GetAddedMentions()
        {
            var mentions = new List<Mention>();
            foreach (var mentionMember in this.InsertedMentions.Where(m => RawText.IndexOf(m.PlaceholderString, StringComparison.OrdinalIgnoreCase) >= 0))
            {
                mentions.Add(new Mention() { OriginalString = mentionMember.OriginalString, MentionGuid = mentionMember.MemberID, MentionType = mentionMember.MemberType, OperationType = "add" });
            }

            return mentions;
        }

        public bool IsMentionsPopupOpen
        {
            get
            {
                return this.isMentionsPopupOpen;
            }

            set
            {
                this.Set(ref this.isMentionsPopupOpen, value);
            }
        }

        public event EventHandler RawTextChanged;

        /// <summary>
        /// In mention mode, each assignment checks that the '@' is still at mentionStartIndex. If
        /// the text became too short or that character changed, mention mode ends and the search
        /// state is cleared.
        /// </summary>
        public string RawText
        {
            get
            {
                return this.rawText;
            }

            set
            {
                this.Set(ref this.rawText, value);
                if (this.rawText != null && this.IsMentionMode)
                {
                    if (this.rawText.Length < this.mentionStartIndex + 1 || this.rawText[this.mentionStartIndex] != '@')
                    {
                        this.IsMentionMode = false;
                        this.IsMentionsPopupOpen = false;
                        this.SearchText = null;
                        this.SelectedMentionMember = null;
                    }
                    else
                    {
                        // SearchText is the text from after the '@' up to the caret. For "hi @ma"
                        // with the '@' at 3 and the caret at 6, this gives Substring(4, 2) = "ma".
                        // If the caret is before that point, the rest of the text is taken.
                        var mentionStartIndex = this.mentionStartIndex + 1;
                        var currentCaretIndex = this.targetTextBox.CaretIndex;

                        if (currentCaretIndex >= mentionStartIndex)
                        {
                            var length = currentCaretIndex - mentionStartIndex;
                            this.SearchText = this.rawText.Substring(mentionStartIndex, length);
                        }
                        else
                        {
                            this.SearchText = this.rawText.Substring(mentionStartIndex);
                        }
                    }
                }

                // Raised after every assignment, whether or not mention mode is on.
                this.RawTextChanged?.Invoke(this, new EventArgs());
            }
        }

        /// <summary>
        /// userMentions is enumerated several times, and the Mention objects in it are changed in
        /// place, so it should be a materialised collection such as the list from GetAddedMentions.
        /// A null permissions result returns false. Offline projects, or a user who cannot share,
        /// return true without opening any dialog.
        /// </summary>
        internal async Task<bool> CheckInviteUsersAsync(IEnumerable<Mention> userMentions, System.Windows.Window parentDialogWindow)
        {
            var projectInfo = this.commentsProvider.ProjectInfo;
            if (projectInfo.IsOffline)
            {
                return true;
            }

            var mentionUserIds = new HashSet<string>(userMentions.Select(m => m.MentionGuid));
            // Mentions without a real ID are sent by their original string, so the server can look
            // them up by name.
            var newUsers = new HashSet<string>(userMentions.Where(m => string.IsNullOrEmpty(m.MentionGuid) || CommonHelper.IsNullOrEmptyGuid(m.MentionGuid)).Select(m => m.OriginalString));

            var permissionsInfo = await this.userManagerService.GetProjectUsersPermission(projectInfo, mentionUserIds.Where(m => !string.IsNullOrEmpty(m)).ToArray(), newUsers.ToArray());
            if (permissionsInfo == null)
            {
                return false;
            }

            if (!permissionsInfo.CurrentUserCanShare)
            {
                return true;
            }

            // A mention needs no invite if any permission entry with access matches it by user
            // name or by ID. This is worked out before the ID back-fill below, so new users are
            // matched by name.
            var users = userMentions.Where(m => !permissionsInfo.UserPermissions.Any(up => up.HasAccess && (CommonHelper.SameText(up.UserName, m.OriginalString) || CommonHelper.SameText(up.UserId, m.MentionGuid)))).Select(u => u.OriginalString).ToList();

            // Ensure newUserEmails are updated with correct UserID
            foreach (var mention in userMentions.Where(m => CommonHelper.IsNullOrEmptyGuid(m.MentionGuid)))
            {
                var userId = permissionsInfo.UserPermissions.FirstOrDefault(s => CommonHelper.SameText(mention.OriginalString, s.UserName))?.UserId;
                if (userId != null)
                {
                    mention.MentionGuid = userId;
                }
            }

            // When every mentioned member already has access, the share dialog is not opened.
            if (!users.Any())
            {
                return true;
            }

            DxpHelper.OpenShareDialog(users.ToArray());

            return true;
        }

        /// <summary>
        /// Reads the filtered view, so groups and ad-hoc address members do not count.
        /// </summary>
        public bool IsEmptyMentionedUsers
        {
            get
            {
                return this.MentionedUsers.IsEmpty;
            }
        }

        /// <summary>
        /// userMentions must not be null, since Any() is called on it directly. Members are added
        /// with change events suppressed.
        /// </summary>
        internal async void LoadMentionedUsers(IEnumerable<string> userMentions)
        {
            if (userMentions.Any())
            {
                var projectInfo = this.commentsProvider?.ProjectInfo;

                if (projectInfo != null)
                {
                    var mentionedUsers = await this.userManagerService.GetUsersInfoByID(userMentions.ToArray(), projectInfo);
                    var mentionsView = mentionedUsers.Select(u => this.container.Resolve<MentionMemberViewModel>(new PositionalParameter(0, new UserMentionInfo(u, true))));
                    this.InsertedMentions.AddRangeSuppressChangeEvents(mentionsView);
                }
            }
        }

        /// <summary>
        /// Unlike LoadMentionedUsers, a null groups argument is tolerated. The group info objects
        /// are passed to the view model as returned.
        /// </summary>
        internal async void LoadMentionedGroups(IEnumerable<string> groups)
        {
            if (groups?.Any() == true)
            {
                var projectInfo = this.commentsProvider?.ProjectInfo;

                if (projectInfo != null)
                {
                    var mentionedGroups = await this.userManagerService.GetGroupsInfoByID(groups.ToArray(), projectInfo);
                    var mentionsView = mentionedGroups.Select(u => this.container.Resolve<MentionMemberViewModel>(new PositionalParameter(0, u)));
                    this.InsertedMentions.AddRangeSuppressChangeEvents(mentionsView);
                }
            }
        }

        /// <summary>
        /// No change notification is raised. OnEndMention reads it, and Reset or losing the '@'
        /// clears it.
        /// </summary>
        public MentionMemberViewModel SelectedMentionMember
        {
            get => this.selectedMentionMember;
            set => this.selectedMentionMember = value;
        }

        private MentionMemberViewModel selectedMentionMember;

        /// <summary>
        /// On each change, every input binding on the text box is cleared, not only the ones added
        /// here. In mention mode, Return ends the mention and Up/Down navigate the popup; otherwise
        /// only the Shift+2 start binding is installed. Nothing is bound while targetTextBox is
        /// null.
        /// </summary>
        public bool IsMentionMode
        {
            get
            {
                return this.isMentionMode;
            }

            private set
            {
                if (this.isMentionMode != value)
                {
                    this.isMentionMode = value;
                    this.targetTextBox?.InputBindings.Clear();
                    if (this.isMentionMode)
                    {
                        this.targetTextBox?.InputBindings.Add(new KeyBinding(this.EndMentionPatternCommand, Key.Return, ModifierKeys.None));
                        this.targetTextBox?.InputBindings.Add(new KeyBinding(this.NavigateSuggestionsPopupCommand, Key.Down, ModifierKeys.None) { CommandParameter = Key.Down });
                        this.targetTextBox?.InputBindings.Add(new KeyBinding(this.NavigateSuggestionsPopupCommand, Key.Up, ModifierKeys.None) { CommandParameter = Key.Up });
                    }
                    else
                    {
                        this.targetTextBox?.InputBindings.Add(new KeyBinding() { Command = this.StartMentionPatternCommand, CommandParameter = this.targetTextBox, Key = Key.D2, Modifiers = ModifierKeys.Shift });
                    }
                }
            }
        }

        /// <summary>
        /// Replaces the '@' plus SearchText with the placeholder, always followed by a space and
        /// preceded by one unless a space is already there. Example: "hi@ma" with start 2,
        /// SearchText "ma" and placeholder P. Because 'i' is not a space, " P " is used; removing 3
        /// characters at 2 gives "hi", inserting gives "hi P ", and the caret goes to 2 + 3 +
        /// length of P.
        /// </summary>
        private void InsertMention(MentionMemberViewModel mentionMember)
        {
            if (mentionMember != null)
            {
                var mentionPlaceholderString = mentionMember.PlaceholderString;
                var placeholderString = mentionPlaceholderString + " ";
                if (this.mentionStartIndex > 0)
                {
                    if (!this.rawText[this.mentionStartIndex - 1].Equals(' '))
                    {
                        placeholderString = placeholderString.Insert(0, " ");
                    }
                }

                // The field is written directly so the setter's mention checks do not run on the
                // intermediate text. The property change is raised afterwards so the bound text
                // box updates.
                this.rawText = this.rawText.Remove(this.mentionStartIndex, this.SearchText.Length + 1);
                this.rawText = this.rawText.Insert(this.mentionStartIndex, placeholderString);
                this.RaisePropertyChanged(nameof(this.RawText));
                this.mentionEndIndex = this.mentionStartIndex + placeholderString.Length;
                this.targetTextBox.Select(this.mentionEndIndex, 0); // end Caret index  
                // Duplicates are detected with MentionMemberViewModel.Equals, so mentioning the
                // same member twice adds only one entry.
                if (!this.InsertedMentions.Any(m => m.Equals(mentionMember)))
                {
                    this.InsertedMentions.Add(mentionMember);
                }

                this.SearchText = null;
                if (AssigneeSelectionFilter(mentionMember))
                {
                    this.UserMentionAdded?.Invoke(this, new UserMentionAddedEventArgs(mentionMember));
                }
            }
        }

        /// <summary>
        /// A null SearchText means no mention search is active, so nothing runs. For shared-with-me
        /// projects the member list comes from the comments provider; otherwise the server is
        /// searched. The elapsed time, including any keyboard delay applied by InvokeMemberSearch,
        /// is reported to analytics.
        /// </summary>
        protected override async Task SearchUsers(bool useKeyboardDelay = true)
        {
            if (this.SearchText != null)
            {
                this.IsMentionsPopupOpen = true;
                var sw = Stopwatch.StartNew();
                if (this.commentsProvider.ProjectInfo.IsSharedWithMe)
                {
                    await this.InvokeMemberSearch(this.SearchAsExternalUser, useKeyboardDelay);
                }
                else
                {
                    await this.InvokeMemberSearch(this.SearchAsWorkspaceUser, useKeyboardDelay);
                }

                sw.Stop();
                PerformanceAnalytics.TrackServerPerformanceScopeFeatureValue("Place.Comment.LoadSuggestions", Convert.ToInt32(sw.ElapsedMilliseconds));
            }
        }

        /// <summary>
        /// Lists every user ID known to the comments provider. This method itself does not use
        /// SearchText.
        /// </summary>
        private async Task<List<MentionMemberViewModel>> SearchAsExternalUser()
        {
            var result = new List<MentionMemberViewModel>();
            var userIDs = this.commentsProvider.GetUserIDs();
            if (userIDs.Any())
            {
                var users = await this.userManagerService.GetUsersInfoByID(userIDs.ToArray(), this.commentsProvider.ProjectInfo);
                var mentionInfos = users.Select(user => new UserMentionInfo(user, false));
                result.AddRange(mentionInfos.Select(user => this.container.Resolve<MentionMemberViewModel>(new PositionalParameter(0, user))));
            }

            return result;
        }

        /// <summary>
        /// Cancelling the previous source marks that earlier search as superseded, so its results
        /// are thrown away once its tasks finish. The token given to Task.Run only stops a search
        /// that has not yet started.
        /// </summary>
        private async Task<List<MentionMemberViewModel>> SearchAsWorkspaceUser()
        {
            var result = new List<MentionMemberViewModel>();
            this.mentionsCancellationSource?.Cancel();
            var cancellationSource = new CancellationTokenSource();
            this.mentionsCancellationSource = cancellationSource;

            List<Task<IEnumerable<MentionMemberInfo>>> listTasks = new List<Task<IEnumerable<MentionMemberInfo>>>();
            var taskUsers        = Task.Run(() => this.userManagerService.SearchServerOrganizationUsersAsync(this.SearchText, this.commentsProvider.ProjectInfo), this.mentionsCancellationSource.Token);
            var taskExternalUser = Task.Run(() => this.userManagerService.SearchExternalUsersAsync(this.SearchText, this.commentsProvider.ProjectInfo), this.mentionsCancellationSource.Token);
            const bool searchActiveOnly = false;
            var taskGroups       = Task.Run(() => this.userManagerService.SearchGroupsAsync(this.SearchText, searchActiveOnly, this.commentsProvider.ProjectInfo), this.mentionsCancellationSource.Token);
            listTasks.Add(taskUsers);
            listTasks.Add(taskExternalUser);
            listTasks.Add(taskGroups);
            await Task.WhenAll(listTasks);
            if (cancellationSource.IsCancellationRequested == false)
            {
                // Results are merged by ID in the order users, external users, groups. A member
                // found by more than one search appears once, holding the entry from the later
                // search.
                var temp = new Dictionary<string, MentionMemberInfo>();
                foreach (Task<IEnumerable<MentionMemberInfo>> task in listTasks)
                {
                    HandleSearchResult(task, temp);
                }

                var view = temp.Select(m => this.container.Resolve<MentionMemberViewModel>(new PositionalParameter(0, m.Value)));
                result.AddRange(view);
            }

            return result;
        }

        /// <summary>
        /// A null or faulted task adds nothing. User results without UserInfo are skipped, and
        /// items of any other type are ignored.
        /// </summary>
        private void HandleSearchResult(Task<IEnumerable<MentionMemberInfo>> task, Dictionary<string, Melnotro.Comments.Contracts.Model.MentionMemberInfo> resultCombined)
        {
            if (resultCombined == null)
                resultCombined = new Dictionary<string,MentionMemberInfo>();

            bool isFaulted = task?.IsFaulted != false;
            if (!isFaulted)
            {
                foreach (var item in task.Result)
                {

                    if (item is GroupMentionInfo groupResult)
                    {
                        resultCombined[groupResult.ID] = item;
                    }
                    else if (item is UserMentionInfo userResult)
                    {
                        if (userResult.UserInfo != null)
                        {
                            resultCombined[userResult.ID] = item;
                        }
                    }   
                }
            }
        }

        /// <summary>
        /// Raised by InsertMention only for members that pass AssigneeSelectionFilter.
        /// </summary>
        public event EventHandler<UserMentionAddedEventArgs> UserMentionAdded;
    }
}
