/*
 * Wraps one CommentThread for WPF binding, exposing its document, status, reply counts, LwTask
 * fields, assignee and a design screenshot that loads on demand. The constructor sets the document
 * name and kind, then the LwTask status, then builds one CommentViewModel per comment from the
 * Autofac container, passing itself as the parent. Update copies status, assignee, modifier and
 * LwTask fields from a newer thread into the held data object, replaces a user loader only when
 * that user changed, and rebuilds the comment list. Relative time texts are only re-announced when
 * OnUpdateTimerElapsed is called, and EditingComment tracks the single comment in edit mode and
 * gates CanReply.
 */
using Melnotro.Comments.Contracts;
using Melnotro.Comments.Contracts.DataProvider;
using Melnotro.Comments.Contracts.Model;
using Melnotro.Comments.Contracts.Services;
using Melnotro.Comments.Helpers;
using Autofac;
using Melnotro.Comments.UI.Utilities;
using Melnotro.Controls.Wpf;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using Melnotro.Sdk.DxpAppServer.Contracts;
using Melnotro.Sdk.DxpAppServer.Contracts.LwTasks;
using System.Windows.Media;
using System.IO;


namespace Melnotro.Comments.UI.Models
{
    /// <summary>
    /// Status, assignee and modifier changes are written straight into the wrapped CommentThread,
    /// so GetData hands out an object that reflects edits made through this view model.
    /// </summary>
    public class CommentThreadViewModel : CommentObjectBaseViewModel
    {
        /// <summary>
        /// DocumentKind is compared with this value, so a thread whose kind equals it shows this
        /// title instead of a file name, is never shown as detached and stays navigable.
        /// </summary>
        public const string BomDocDisplayTitle = "BOM";
        /// <summary>
        /// Shown when there is no usable file name, for example when the constructor received no
        /// document info.
        /// </summary>
        private const string UnknownDocumentDisplayTitle = "Unknown Document";

        /// <summary>
        /// The same instance is returned by GetData and mutated by the IsResolved setter and by
        /// Update.
        /// </summary>
        private readonly CommentThread data;
        private readonly IUserConnectionsProvider connectionsProvider;
        private readonly IDesignScreenshotService designScreenshotService;
        private readonly IProjectLwTaskServiceInternal projectLwTaskService;

        private bool isDetached;
        private bool isSelected;
        private string documentFullName;
        /// <summary>
        /// Holds at most one child comment in edit mode; the EditingComment setter keeps the
        /// IsEditMode flags of the old and new values in step.
        /// </summary>
        private CommentViewModel editingComment;

        public CommentThreadViewModel(
            CommentThread data,
            Tuple<string, int> documentInfo,
            IProjectCommentServiceInternal commentsProvider,
            IComponentContext container,
            IUserConnectionsProvider connectionsProvider,
            IUserManagerService userManagerService,
            IDesignScreenshotService designScreenshotService)
            : base(container, userManagerService, commentsProvider)
        {
            this.data = data;
            this.connectionsProvider = connectionsProvider;
            this.designScreenshotService = designScreenshotService;
            // Read once from the comment service; the LwTask members below read their metadata
            // through this reference.
            projectLwTaskService = commentsProvider.LwTasksService;

            // Wraps LoadAssigneeUserInfo; Update swaps in a fresh loader when the assigned user
            // changes.
            AssigneeInfoLoader = new LazyProperty<UserProfileViewModel>(LoadAssigneeUserInfo);

            Comments = new ObservableCollectionEx<CommentViewModel>();
            // With no document info the full name stays null, so DocumentName falls back to the
            // unknown title and DocumentOrder stays 0.
            if (documentInfo != null)
            {
                UpdateDocumentName(documentInfo.Item1);
                DocumentOrder = documentInfo.Item2;
            }

            // Computed once from the name set just above, so a later UpdateDocumentName does not
            // change the kind.
            DocumentKind = CommentThread.GetDocumentKind(DocumentName);

            // Runs before the comments are built; it only sets a status when the thread's status
            // key is found in the LwTask metadata.
            SetLwTaskStatus();
            UpdateComments(data.Comments);
        }

        #region Properties
        public ObservableCollectionEx<CommentViewModel> Comments { get; }

        public string DocumentID => data?.DocumentUniqueId;

        public DocumentIdentity DocumentIdentity => data?.Document ?? DocumentIdentity.Undefined;

        /// <summary>
        /// Path.GetFileName strips the folder, so a full name such as "C:\proj\Board.PcbDoc" gives
        /// "Board.PcbDoc"; a null full name yields the unknown title.
        /// </summary>
        public string DocumentName => (Path.GetFileName(documentFullName)).AsNullIfEmpty() ?? UnknownDocumentDisplayTitle;

        public string DocumentDisplayTitle =>
            DocumentKind == BomDocDisplayTitle ? BomDocDisplayTitle : DocumentName;

        public string DocumentKind { get; }

        public int DocumentOrder { get; }

        public string ThreadID => data.Guid;

        public string ThreadNumber => data.Number;

        /// <summary>
        /// True when either header string has content; both are plain settable properties with no
        /// change notification.
        /// </summary>
        public bool HasCustomHeader => !string.IsNullOrEmpty(HeaderText) || !string.IsNullOrEmpty(HeaderTooltip);

        public string HeaderText { get; set; }

        public string HeaderTooltip { get; set; }

        public bool IsAssigned => !string.IsNullOrEmpty(data.AssignedTo);

        /// <summary>
        /// Recomputed against the current time on every read, so the binding only refreshes when
        /// OnUpdateTimerElapsed raises the change.
        /// </summary>
        public string Created => Utils.CalculateDateTimeNowDeltaText(data.CreatedAt);
        
        public string Modified => Utils.CalculateDateTimeNowDeltaText(data.ModifiedAt);

        public DateTime LastChanges
        {
            // Returns the later of the two timestamps, for example ModifiedAt when the thread was
            // edited after creation.
            get { return (data.CreatedAt < data.ModifiedAt ? data.ModifiedAt : data.CreatedAt); }
        }

        public CommentViewModel FirstComment => Comments.FirstOrDefault();

        public CommentViewModel LastComment => Comments.LastOrDefault();

        public bool HasDrawing => (data is CommentThreadGraphical commentGraphical) && commentGraphical.DrawingItems.Count > 0;

        /// <summary>
        /// The first comment is the thread's opening post, so 3 comments give 2 replies; an empty
        /// list gives 0 rather than -1.
        /// </summary>
        public int RepliesCount => Math.Max(Comments.Count - 1, 0);

        /// <summary>
        /// One less than RepliesCount: 3 replies give 2, 1 reply gives 0 and no replies give -1.
        /// </summary>
        public int GrouppedRepliesCount => RepliesCount - 1;

        public bool HasReplies => RepliesCount > 0;

        /// <summary>
        /// Takes the newest CreatedAt across all comments, including the opening one, and is empty
        /// when there are no replies.
        /// </summary>
        public string LastReplyAt => HasReplies ? Utils.CalculateDateTimeNowDeltaText(Comments.Select(c => c.GetData().CreatedAt).Max()) : string.Empty;

        /// <summary>
        /// Chooses singular or plural, for example "1 reply, …" versus "2 replies, …", followed by
        /// the LastReplyAt text.
        /// </summary>
        public string RepliesTextString => RepliesCount == 1 ? $"{RepliesCount} reply, {LastReplyAt}" : $"{RepliesCount} replies, {LastReplyAt}";


        /// <summary>
        /// Setting false writes Opened, replacing any other status the thread had; CanReply is
        /// re-raised because it depends on this value.
        /// </summary>
        public bool IsResolved
        {
            get { return data.Status == CommentStatus.Resolved; }
            set
            {
                data.Status = (value ? CommentStatus.Resolved : CommentStatus.Opened);
                RaisePropertyChanged(nameof(IsResolved));
                RaisePropertyChanged(nameof(CanReply));
            }
        }

        /// <summary>
        /// Also re-raises DisplayAsDetached and CanReply, which both depend on this flag.
        /// </summary>
        public bool IsDetached
        {
            get { return isDetached; }
            set
            {
                Set(ref isDetached, value);
                RaisePropertyChanged(nameof(DisplayAsDetached));
                RaisePropertyChanged(nameof(CanReply));
            }
        }

        public bool DisplayAsDetached => IsDetached && DocumentKind != BomDocDisplayTitle;

        public bool CanBeNavigated => !IsDetached || DocumentKind == BomDocDisplayTitle;

        public bool IsSelected
        {
            get { return isSelected; }
            set { Set(ref isSelected, value); }
        }

        public bool Is3DPCBComment => data.Is3DPCB;


        #region LwTask

        /// <summary>
        /// Needs both a task id on the thread and loaded LwTask metadata; UpdateLwTasksInfo
        /// re-raises it.
        /// </summary>
        public bool IsLwTaskAvailable => !string.IsNullOrEmpty(LwTaskId) && (projectLwTaskService?.LwTasksMetaInfo != null);
            
        public bool IsGeneralTask => data.IsGeneralTask;

        public string LwTaskId => data.LwTaskId;

        public string LwTaskHrid => data.LwTaskHrid;

        public string LwTaskPriority => data.LwTaskPriority;
        /// <summary>
        /// Looks up the display name of the priority key in the metadata and falls back to the raw
        /// key when the metadata or a match is missing.
        /// </summary>
        public string LwTaskPriorityName => projectLwTaskService.LwTasksMetaInfo?.Priorities?.FirstOrDefault(p=>p.Key.SameText(data.LwTaskPriority))?.Name ?? data.LwTaskPriority;
            

        public LwTaskStatusModel LwTaskStatus { get; private set; }

        #endregion


        public LazyProperty<UserProfileViewModel> AssigneeInfoLoader { get; private set; }


        public LazyProperty<ImageSource> DesignScreenshotLoader { get; private set; }

        /// <summary>
        /// Checks the local screenshot cache first, and only when it is empty, the screenshot is
        /// available and no cancellation is requested does it download from DesignScreenshotUrl and
        /// save the bytes back to the cache before converting them to an image.
        /// </summary>
        private async Task<ImageSource> LoadDesignScreenshot(CancellationToken cancelToken)
        {
            try
            {
                var bitmapData = designScreenshotService.GetCommentThreadDesignScreenshot(data.Guid);

                if ((bitmapData == null || bitmapData.Length == 0) && IsScreenshotAvailable && !cancelToken.IsCancellationRequested)
                {
                    bitmapData = await ProjectCommentService.GetDesignScreenshotAsync(data.DesignScreenshotUrl);
                    // A null download is turned into an exception so that nothing is cached and
                    // the loader reports a failure.
                    if (bitmapData == null)
                        throw new NullReferenceException("Screenshot load failed: image data is null");

                    designScreenshotService.SaveCommentThreadDesignScreenshot(data.Guid, bitmapData);
                }

                return (ImageSource)new ImageSourceConverter().ConvertFrom(bitmapData);
            }
            catch (HttpRequestException ex)
            {
                // The listed status codes make the loader yield no image instead of failing, so a
                // later DoLoadScreenshot call can try again; any other code is rethrown.
                switch ((HttpStatusCode)ex.HResult)
                {
                    case HttpStatusCode.NoContent:
                    case HttpStatusCode.NotFound:
                    //		Since screenhot may be not ready, we should retry later on error due to timeout or any another reason
                    case HttpStatusCode.RequestTimeout:
                    case HttpStatusCode.InternalServerError:
                    case HttpStatusCode.BadGateway:
                    case HttpStatusCode.ServiceUnavailable:
                    case HttpStatusCode.GatewayTimeout:
                        return null;
                    default:
                        throw;
                }
            }
        }

        /// <summary>
        /// Only the stored full name changes; DocumentKind keeps the value computed in the
        /// constructor.
        /// </summary>
        internal void UpdateDocumentName(string newFullName)
        {
            documentFullName = newFullName;
            RaisePropertyChanged(nameof(DocumentName));
        }

        /// <summary>
        /// Compares full paths with SameText; a null argument never matches.
        /// </summary>
        internal bool RelatesTo(string documentFullName)
        {
            if (documentFullName == null)
                return false;

            return documentFullName.SameText(this.documentFullName);
        }

        /// <summary>
        /// Re-announces the time-based texts of the thread and of each child comment so their
        /// relative times refresh.
        /// </summary>
        public void OnUpdateTimerElapsed()
        {
            RaisePropertyChanged(nameof(Created));
            RaisePropertyChanged(nameof(RepliesTextString));

            foreach (var comment in Comments)
            {
                comment.OnUpdateTimerElapsed();
            }
        }

        #endregion


        #region Methods

        protected override async Task<UserProfileViewModel> LoadAuthorUserInfo(CancellationToken cancelToken)
        {
            // A saved thread uses its CreatedBy id; a new one, or a null data object, uses the
            // first non-empty id of the logged-in user.
            var authorId = (data?.IsNew == false) ?
                                  data?.CreatedBy :
                                  connectionsProvider.GetLoggedInUserIDs().FirstOrDefault(id => !string.IsNullOrEmpty(id));

            return await LoadUserInfoAsync(cancelToken, authorId);
        }

        protected override async Task<UserProfileViewModel> LoadModifiedbyUserInfo(CancellationToken cancelToken)
        {
            return await LoadUserInfoAsync(cancelToken, data?.ModifiedBy);
        }

        private async Task<UserProfileViewModel> LoadAssigneeUserInfo(CancellationToken cancelToken)
        {
            return await LoadUserInfoAsync(cancelToken, data?.AssignedTo);
        }

        /// <summary>
        /// Creates a fresh loader on each call, so calling it again starts a new load, for example
        /// after an earlier attempt returned no image.
        /// </summary>
        public void DoLoadScreenshot()
        {
            DesignScreenshotLoader = new LazyProperty<ImageSource>(LoadDesignScreenshot);
            RaisePropertyChanged(nameof(DesignScreenshotLoader));
        }

        /// <summary>
        /// Requires Comments 2.0 support or an offline project, an unresolved thread and a
        /// screenshot URL.
        /// </summary>
        public bool IsScreenshotAvailable =>
            (IsComments20Supported || ProjectCommentService.ProjectInfo.IsOffline)
                && !IsResolved
                && !string.IsNullOrEmpty(data?.DesignScreenshotUrl);

        /// <summary>
        /// Replying is blocked while the thread is resolved, detached, or has a comment being
        /// edited.
        /// </summary>
        public bool CanReply => !IsResolved && !IsDetached && EditingComment == null;

        public CommentViewModel EditingComment
        {
            get { return editingComment; }
            // The previous comment leaves edit mode before the new one enters it, and the new one
            // loads mentions against the thread's assignee.
            set
            {
                if (editingComment != null)
                    editingComment.IsEditMode = false;
                Set(ref editingComment, value);
                if (editingComment != null)
                {
                    editingComment.IsEditMode = true;
                    editingComment.LoadMentions(data.AssignedTo);
                }

                RaisePropertyChanged(nameof(CanReply));
            }
        }
        public bool IsNew => data.IsNew;

        public CommentThread GetData() => data;

        /// <summary>
        /// IsResolved is set first so CanReply is re-raised before the comment list is rebuilt.
        /// </summary>
        public void Update(CommentThread thread)
        {
            IsResolved = (thread.Status == CommentStatus.Resolved);

            data.AssignedTo = thread.AssignedTo;
            RaisePropertyChanged(nameof(IsAssigned));

            data.ModifiedBy = thread.ModifiedBy;
            if (IsComments20Supported && !string.IsNullOrEmpty(data.AssignedTo))
            {
                // The loader is only replaced when the loaded profile is not already the new
                // assignee, which avoids reloading an unchanged user.
                if (AssigneeInfoLoader.Value?.IsUser(data.AssignedTo) != true)
                {
                    AssigneeInfoLoader = new LazyProperty<UserProfileViewModel>(LoadAssigneeUserInfo);
                    RaisePropertyChanged(nameof(AssigneeInfoLoader));
                }
            }

            if (!string.IsNullOrEmpty(data.ModifiedBy))
            {
                if (ModifiedByUserInfoLoader.Value?.IsUser(data.ModifiedBy) != true)
                {
                    ModifiedByUserInfoLoader = new LazyProperty<UserProfileViewModel>(LoadModifiedbyUserInfo);
                    RaisePropertyChanged(nameof(ModifiedByUserInfoLoader));
                }
            }

            // The LwTask fields are copied before the comments are rebuilt, and HasDrawing is
            // re-raised last because the drawing items may have changed.
            UpdateLwTasksInfo(thread);
            UpdateComments(thread.Comments);
            RaisePropertyChanged(nameof(HasDrawing));
        }

        private void UpdateLwTasksInfo(CommentThread thread)
        {
            // Without LwTask metadata nothing is copied, so the thread keeps its previous LwTask
            // fields.
            if(projectLwTaskService?.LwTasksMetaInfo == null)
            {
                return;
            }
            data.CopyLwTaskExtraPropertiesFrom(thread);
            SetLwTaskStatus();

            RaisePropertyChanged(nameof(IsLwTaskAvailable));//Load Available Info
             
            //LwTaksInfo
            RaisePropertyChanged(nameof(LwTaskPriority));//Priority key
            RaisePropertyChanged(nameof(LwTaskHrid));
            RaisePropertyChanged(nameof(LwTaskId));            
            RaisePropertyChanged(nameof(LwTaskPriorityName));
        }

        /// <summary>
        /// Replaces LwTaskStatus only when the thread's status key differs from the current one and
        /// the metadata has a matching status; otherwise the previous model stays.
        /// </summary>
        private void SetLwTaskStatus()
        {
            if ((!LwTaskStatus.StatusKey.SameText(data.LwTaskStatus)) 
                && (projectLwTaskService.LwTasksMetaInfo?.Statuses?.FirstOrDefault(status =>
                status.Key.SameText(data.LwTaskStatus)) is LwTaskStatusInfo pStatus))
            {
                LwTaskStatus = new LwTaskStatusModel(pStatus.Name, pStatus.Key);
            }
        }

        /// <summary>
        /// Rebuilds every child view model, ordered by CreatedAt, so any reference to an old
        /// CommentViewModel no longer points into Comments afterwards.
        /// </summary>
        private void UpdateComments(IEnumerable<Comment> comments)
        {
            Comments.Clear();

            Comments.AddRange(comments.OrderBy(c => c.CreatedAt).Select(c => ResolveCommentViewModel(c)));

            // A new thread with no stored comments gets one synthetic opening comment built from
            // the thread's text, with an empty Guid.
            if (data.IsNew && !Comments.Any())
            {
                Comments.Add(ResolveCommentViewModel(new Contracts.Model.Comment
                {
                    CreatedAt = data.CreatedAt,
                    CreatedByGuid = data.CreatedBy,
                    Guid = string.Empty,
                    Text = data.Text,
                    ThreadId = data.Guid
                }));
            }

            // Keeps an edit in progress alive across the rebuild: the unsaved text is taken from
            // the old instance, the comment with the same Guid is put into edit mode, and the text
            // is written back to it.
            if (EditingComment?.IsEditMode == true)
            {
                var editedCommentText = EditingComment.EditedCommentText;
                // The Guid in the lambda is read from the old EditingComment, because the property
                // is only reassigned after FirstOrDefault has finished.
                EditingComment = Comments.FirstOrDefault(c => string.Equals(c.Guid, EditingComment.Guid));
                if (EditingComment != null)
                    EditingComment.MemberMentionManager.RawText = editedCommentText;
            }

            RaisePropertyChanged(nameof(RepliesCount));
            RaisePropertyChanged(nameof(GrouppedRepliesCount));
            RaisePropertyChanged(nameof(HasReplies));
            RaisePropertyChanged(nameof(LastReplyAt));
            RaisePropertyChanged(nameof(RepliesTextString));
            RaisePropertyChanged(nameof(FirstComment));
            RaisePropertyChanged(nameof(LastComment));
        }

        /// <summary>
        /// The parameter names must match the CommentViewModel constructor, which receives the
        /// comment, the service and this thread as its parent.
        /// </summary>
        private CommentViewModel ResolveCommentViewModel(Comment data)
        {
            return Container.Resolve<CommentViewModel>(new NamedParameter(nameof(data), data),
                                                       new NamedParameter("projectCommentService", ProjectCommentService),
                                                       new NamedParameter("parent", this));
        }

        public bool IsComments20Supported => ProjectCommentService?.IsComments20FeatureSupported ?? false;

        /// <summary>
        /// Either loads mentions for the opening comment only, doing nothing when there are no
        /// comments, or for every comment.
        /// </summary>
        public void LoadMentions(bool firstCommentOnly)
        {
            if (firstCommentOnly)
                FirstComment?.LoadMentions();
            else
                foreach (var comment in Comments)
                    comment.LoadMentions();
        }
        #endregion
    }
}
