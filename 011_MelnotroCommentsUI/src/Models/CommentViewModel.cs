/*
 * Wraps one Comment for display and editing in WPF. The constructor resolves a mention manager
 * from the Autofac container and fills CommentTextWithMentions with plain runs and hyperlinks.
 * LoadMentions() later resolves user and group mentions concurrently and rebuilds that collection
 * with highlighted runs. Editing goes through IsEditMode, which seeds
 * MemberMentionManager.RawText; SetEditedDataToModel writes that text back into the same Comment,
 * and GetMentionsChanges compares stored mentions with the manager's to build add and remove
 * records.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Melnotro.Comments.Contracts.Model;
using Melnotro.Comments.Contracts.DataProvider;
using System.Linq;
using System.Windows;
using System.Windows.Documents;
using Melnotro.Comments.Contracts.Services;
using Melnotro.Comments.Helpers;
using Melnotro.Comments.UI.Controls;
using Melnotro.Comments.UI.ViewModels;
using Melnotro.Controls.Wpf;
using System.Text;
using System.Text.RegularExpressions;
using Melnotro.Sdk.DxpAppServer.Common;
using Autofac;

namespace Melnotro.Comments.UI.Models
{
    public class CommentViewModel : CommentObjectBaseViewModel
    {
        /// <summary>
        /// The wrapped comment; the constructor reads data.Text, so it must not be null despite the
        /// null-conditional reads elsewhere.
        /// </summary>
        private readonly Comment data;
        private bool hasMentions;
        private bool isLineLimitExceeded;
        private bool isEditMode;
        private bool isLineLimitEnabled = true;

        public CommentViewModel(
            Comment data,
            IProjectCommentServiceInternal projectCommentService,
            CommentThreadViewModel parent,
            IComponentContext container,
            IUserManagerService userManagerService) : base(container, userManagerService, projectCommentService)
        {
            this.data = data;
            CommentThread = parent;
            // PositionalParameter(0, ...) makes the comment service the first constructor argument
            // of the resolved manager; Autofac fills the remaining arguments.
            MemberMentionManager = container.Resolve<MemberMentionManagerViewModel>(
                new PositionalParameter(0, projectCommentService));
            CommentTextWithMentions = new ObservableCollectionEx<Inline>();
            // Fills the display with unhighlighted text at once; mention highlighting appears only
            // after LoadMentions runs.
            AddInline(data.Text, false);
        }

        /// <summary>
        /// Passes the creator's guid to the base class lookup; the modified-by loader below does
        /// the same with ModifiedByGuid.
        /// </summary>
        protected override async Task<UserProfileViewModel> LoadAuthorUserInfo(CancellationToken cancelToken)
        {
            return await LoadUserInfoAsync(cancelToken, data?.CreatedByGuid);
        }

        protected override async Task<UserProfileViewModel> LoadModifiedbyUserInfo(CancellationToken cancelToken)
        {
            return await LoadUserInfoAsync(cancelToken, data?.ModifiedByGuid);
        }

        public CommentThreadViewModel CommentThread { get; }

        public string Guid => data?.Guid;
        
        public bool HasMentions
        {
            get => hasMentions;
            set => Set(ref hasMentions, value);
        }
        /// <summary>
        /// Equal timestamps count as not edited; only a ModifiedAt later than CreatedAt marks the
        /// comment as edited.
        /// </summary>
        public bool IsEdited => data?.ModifiedAt != null && data.ModifiedAt > data?.CreatedAt;

        public bool IsLineLimitExceeded
        {
            get => isLineLimitExceeded;
            set => Set(ref isLineLimitExceeded, value);
        }

        public bool IsLineLimitEnabled
        {
            get => isLineLimitEnabled;
            set => Set(ref isLineLimitEnabled, value);
        }

        /// <summary>
        /// Does nothing unless Comments 2.0 is supported and at least one mention is stored, so the
        /// constructor's plain inlines stay. Being async void, callers cannot await it; the rebuild
        /// happens once both lookups return.
        /// </summary>
        public async void LoadMentions()
        {
            if (IsComments20Supported && data?.Mentions != null && data.Mentions.Any())
            {
                var mentions = new List<TextMentionModel>();

                // Both lookups run concurrently on the thread pool; each builds and returns its
                // own list, so they share no mutable state.
                var userMentionsTask = Task.Run(GetUserMentions);
                var groupMentionsTask = Task.Run(GetGroupMentions);

                await Task.WhenAll(new List<Task<IEnumerable<TextMentionModel>>>
                {
                    userMentionsTask,
                    groupMentionsTask
                });

                // Result does not block here because WhenAll has already completed both tasks.
                mentions.AddRange(userMentionsTask.Result);
                mentions.AddRange(groupMentionsTask.Result);

                // Replaces the constructor's plain inlines; bound views see the clear followed by
                // the new adds.
                CommentTextWithMentions.Clear();
                var previousTextPosition = 0;
                // previousTextPosition is a cursor into CommentText. For "hi @bob ok" with "@bob"
                // at index 3, it emits "hi ", then the highlighted display name, moves to 7, and
                // the tail emits " ok". A mention starting before the cursor emits no plain text
                // but still advances it.
                foreach (var mention in mentions.OrderBy(i => i.StartIndex))
                {
                    if (previousTextPosition < mention.StartIndex)
                    {
                        var length = mention.StartIndex - previousTextPosition;
                        var textBeforeMention = CommentText.Substring(previousTextPosition, length);
                        AddInline(textBeforeMention, false);
                        previousTextPosition += length;
                    }

                    AddInline(mention.ReplaceString, true);
                    // Advances by the raw matched text's length, not the display name's, because
                    // the cursor tracks positions in CommentText.
                    previousTextPosition += mention.OriginalString.Length;
                }

                if (previousTextPosition < CommentText.Length)
                {
                    var textAfterMention = CommentText.Substring(previousTextPosition);
                    AddInline(textAfterMention, false);
                }

                // Set even when no stored mention matched the text, in which case the rebuilt
                // inlines are all plain.
                HasMentions = true;

            }
        }

        private async Task<IEnumerable<TextMentionModel>> GetUserMentions()
        {
            var mentions = new List<TextMentionModel>();
            
            // Keeps only user-type mentions with a non-empty guid; the query is deferred and is
            // evaluated by both Any and ToArray.
            var mentionedUserIDs = data.Mentions
                .Where(m => m.MentionType == AclTrusteeType.ACL_TRUSTEE_TYPE_USER && 
                            !CommonHelper.IsNullOrEmptyGuid(m.MentionGuid))
                .Select(m => m.MentionGuid);

            if (mentionedUserIDs.Any())
            {
                var mentionedUsers = await UserManagerService.GetUsersInfoByID(mentionedUserIDs.ToArray(), ProjectCommentService.ProjectInfo);
                foreach (var user in mentionedUsers)
                {
                    // Builds an alternation of "@username" and, when present, "@email";
                    // Regex.Escape makes characters such as dots match literally.
                    var userData = new StringBuilder("(@" + Regex.Escape(user.UserName) + ")");

                    if (!string.IsNullOrEmpty(user.EmailAddress))
                    {
                        userData.Append("|(@" + Regex.Escape(user.EmailAddress) + ")");
                    }

                    // Find all mentionedUser positions in comment text
                    // Exclude text between braces
                    var findMentionedUserPositionsRegex = new Regex($@"(?<!{{)(?<=^|\s)({userData})(?=$|\s)(?!}})");
                    // The lookarounds require start-of-text or whitespace before and end-of-text
                    // or whitespace after. So "ask @bob now" matches at index 4, while "hi @bob."
                    // does not because '.' follows.
                    var mentionedUserMatches = findMentionedUserPositionsRegex.Matches(CommentText);

                    foreach (Match userMatch in mentionedUserMatches)
                    {
                        // Filter for overlapping matches
                        if(mentions.Any(m => m.StartIndex == userMatch.Index) == false)
                            mentions.Add(
                                new TextMentionModel
                                {
                                    MentionType = AclTrusteeType.ACL_TRUSTEE_TYPE_USER,
                                    OriginalString = $"{userMatch.Groups[0]}",
                                    ReplaceString = Utils.GetUserNameDisplayString(user) ?? string.Empty,
                                    StartIndex = userMatch.Index,
                                    Length = userMatch.Length
                                });
                    }
                }
            }

            return mentions;
        }

        private async Task<IEnumerable<TextMentionModel>> GetGroupMentions()
        {
            var mentions = new List<TextMentionModel>();
            
            var mentionedGroupIDs = data.Mentions
                .Where(m => m.MentionType == AclTrusteeType.ACL_TRUSTEE_TYPE_GROUP &&
                            !CommonHelper.IsNullOrEmptyGuid(m.MentionGuid))
                .Select(m => m.MentionGuid);

            if (mentionedGroupIDs.Any())
            {
                var mentionedGroups = await UserManagerService.GetGroupsInfoByID(mentionedGroupIDs.ToArray(), ProjectCommentService.ProjectInfo);
                foreach (var group in mentionedGroups)
                {
                    // Matches the braced form "{@Name}", which the user pattern excludes; capture
                    // group 1 becomes the display text, so "{@Design}" shows as "Design". Group
                    // matches are not filtered by start index.
                    var findMentionedGroupPositionsRegex = new Regex("{@(" + Regex.Escape(group.MemberName ?? string.Empty) + ")}");
                    var mentionedGroupMatches = findMentionedGroupPositionsRegex.Matches(CommentText);

                    foreach (Match groupMatch in mentionedGroupMatches)
                    {
                        mentions.Add(
                            new TextMentionModel
                            {
                                MentionType = AclTrusteeType.ACL_TRUSTEE_TYPE_GROUP,
                                OriginalString = $"{groupMatch.Groups[0]}",
                                ReplaceString = $"{groupMatch.Groups[1]}",
                                StartIndex = groupMatch.Index,
                                Length = groupMatch.Length
                            });
                    }
                }
            }
            return mentions;
        }

        /// <summary>
        /// Returns nothing when Comments 2.0 is off. Mentions are matched by MentionGuid through
        /// CommonHelper.SameText: stored {A,B} against current {B,C} gives a "remove" for A and an
        /// "add" for C, and leaves B out.
        /// </summary>
        internal IEnumerable<Mention> GetMentionsChanges()
        {
            if (!IsComments20Supported)
            {
                return Enumerable.Empty<Mention>();
            }

            var changesInMentions = new List<Mention>();
            var originalMentions = data.Mentions;

            var actualMentions = MemberMentionManager.GetAddedMentions();

            if (originalMentions != null && originalMentions.Any())
            {

                // Each record copies the string, guid and type of the source mention; AddRange
                // enumerates the deferred query immediately.
                var removedMentions = originalMentions
                    .Where(m => !actualMentions.Any(i => CommonHelper.SameText(i.MentionGuid, m.MentionGuid)))
                    .Select(m => new Mention
                    {
                        OriginalString = m.OriginalString,
                        MentionGuid = m.MentionGuid,
                        MentionType = m.MentionType,
                        OperationType = "remove"
                    });
                changesInMentions.AddRange(removedMentions);

                var addedMentions = actualMentions
                    .Where(m => !originalMentions.Any(i => CommonHelper.SameText(i.MentionGuid, m.MentionGuid)))
                    .Select(m => new Mention
                    {
                        OriginalString = m.OriginalString,
                        MentionGuid = m.MentionGuid,
                        MentionType = m.MentionType,
                        OperationType = "add"
                    });
                
                changesInMentions.AddRange(addedMentions);
            }
            else
            {
                // With no stored mentions, the manager's mentions are returned as they are,
                // without setting OperationType here.
                changesInMentions = actualMentions.ToList();
            }
            return changesInMentions;
        }

        /// <summary>
        /// Null or empty text adds nothing. Highlighted text becomes a single run with no URL
        /// detection. Plain text goes through WpfFormatTextWithUrls, where runs are rewrapped as
        /// RunExInternal and hyperlinks added as they are; any other inline type is dropped.
        /// </summary>
        void AddInline(string text, bool isHighlighted)
        {
            if (string.IsNullOrEmpty(text))
            {
                return;
            }

            if (isHighlighted)
            {
                var runEx = new RunExInternal
                {
                    DataContext = this,
                    IsHighlighted = isHighlighted,
                    Text = text
                };
                CommentTextWithMentions.Add(runEx);
                return;
            }

            var wpfText = text.WpfFormatTextWithUrls();
            foreach (var inline in wpfText)
            {
                if (inline is Run)
                {
                    var run = inline as Run;
                    var runEx = new RunExInternal
                    {
                        DataContext = this,
                        IsHighlighted = isHighlighted,
                        Text = run.Text
                    };
                    CommentTextWithMentions.Add(runEx);
                }
                else if (inline is Melnotro.Controls.Wpf.Hyperlink)
                {
                    var hyperlink = inline as Melnotro.Controls.Wpf.Hyperlink;
                    CommentTextWithMentions.Add(hyperlink);
                }
            }
        }
                
        /// <summary>
        /// Reads data.Text on every access, so after SetEditedDataToModel it returns the edited
        /// text that the mention indexes are computed against.
        /// </summary>
        public string CommentText => data.Text;

        public ObservableCollectionEx<Inline> CommentTextWithMentions { get; }

        /// <summary>
        /// Computed relative to now on each read; OnUpdateTimerElapsed raises its change
        /// notification so bindings read it again.
        /// </summary>
        public string Created => Utils.CalculateDateTimeNowDeltaText(data.CreatedAt);

        /// <summary>
        /// Returns the same instance this view model edits, so SetEditedDataToModel changes are
        /// visible to any holder.
        /// </summary>
        public Comment GetData()
        {
            return data;
        }

        public bool IsEditMode
        {
            get => isEditMode;
            set
            {
                Set(ref isEditMode, value);
                // Entering edit mode seeds RawText with the current text, and leaving clears it.
                // Call SetEditedDataToModel before setting this to false, or it writes an empty
                // string.
                MemberMentionManager.RawText = isEditMode ? CommentText : string.Empty;
            }
        }

        public String EditedCommentText => MemberMentionManager.RawText;

        public MemberMentionManagerViewModel MemberMentionManager { get; }

        /// <summary>
        /// sets the edited text to the model.data.comment
        /// </summary>
        public void SetEditedDataToModel()
        {
            // Only updates the model text; CommentTextWithMentions is not rebuilt here.
            data.Text = MemberMentionManager.RawText;
        }

        internal void LoadMentions(string assigneeID)
        {
            // Cleared before the feature check, so the inserted-mention list is emptied even when
            // Comments 2.0 is off.
            MemberMentionManager.InsertedMentions.Clear();

            if (!IsComments20Supported)
            {
                return;
            }

            var alreadyMentionedUsers = new HashSet<string>();
            var alreadyMentionedGroups = new HashSet<string>();

            if (data.Mentions != null && data.Mentions.Any())
            {
                // The sets collapse duplicate guids from stored mentions before they seed the
                // manager.
                alreadyMentionedUsers = new HashSet<string>(
                    data.Mentions.Where(m => m.MentionType == AclTrusteeType.ACL_TRUSTEE_TYPE_USER)
                        .Select(m => m.MentionGuid));

                alreadyMentionedGroups = new HashSet<string>(
                    data.Mentions.Where(m => m.MentionType == AclTrusteeType.ACL_TRUSTEE_TYPE_GROUP)
                        .Select(m => m.MentionGuid));
            }

            // The assignee is treated as an already-mentioned user; if it is already in the set,
            // Add changes nothing.
            if (!string.IsNullOrEmpty(assigneeID))
            {
               alreadyMentionedUsers.Add(assigneeID);
            }
            
            MemberMentionManager.LoadMentionedUsers(alreadyMentionedUsers);

            MemberMentionManager.LoadMentionedGroups(alreadyMentionedGroups);
        }

        /// <summary>
        /// False when the comment service is null or reports the feature as unsupported.
        /// </summary>
        public bool IsComments20Supported => ProjectCommentService?.IsComments20FeatureSupported ?? false;

        public void OnUpdateTimerElapsed()
        {
            RaisePropertyChanged(nameof(Created));
        }
    }
}
