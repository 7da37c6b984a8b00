/*
 * Declares the project-level comment service: it loads and filters a project's comment threads,
 * tracks the selected thread and the active document, and creates, updates and deletes threads and
 * comments. Changes are reported through four events. The On-prefixed methods take thread or
 * comment objects, or their ids, that the caller already has. The FromRepository methods take only
 * GUIDs, so the implementation must get the data itself. The LwTasksService property and the
 * general-task methods link this contract to the task service contract.
 */
using Melnotro.Comments.Contracts.Events;
using Melnotro.Comments.Contracts.Model;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Melnotro.Comments.Contracts.DataProvider
{
    public interface IProjectCommentServiceInternal
    {
        event System.EventHandler<NotifyThreadChangedEventArgs> ThreadChanged;
        event System.EventHandler<SelectedThreadArgs> SelectedThreadChanged;
        event System.EventHandler<FilterChangedEventArgs> FilterChanged;
        event System.EventHandler<DocumentRemovedEventArgs> DocumentRemoved;
        IProjectInfo ProjectInfo { get; }

        /// <summary>
        /// All three parameters are optional. A null documentFilter is the default. The effect of
        /// force and ignoreUserSettings is up to the implementation, and the threads come back as a
        /// collection.
        /// </summary>
        Task<ICollection<CommentThread>> GetCommentThreads(IEnumerable<DocumentIdentity> documentFilter = null, bool force = false, bool ignoreUserSettings = false);
        CommentThread GetCommentThread(string threadId);
        CommentThread SelectedThread { get; set; }
        void Reset();
        void Invalidate();
        bool IsLoaded { get; }

        bool IsComments20FeatureSupported { get; }

        bool IsInvitationFeatureSupported { get; }

        UserSettings CommentsUserSettings { get; }

        void OnAddDocumentToProject(DocumentIdentity document);

        /// <summary>
        /// Both arguments default to null, so a caller may name the removed document by its
        /// DocumentIdentity, by its name, or by neither.
        /// </summary>
        void OnRemoveDocumentFromProject(DocumentIdentity? document = null, string documentName = null);

        bool ShowCommentsOnDocument { get; }

        int TotalThreadsCount { get; }

        int PostedThreadsCount { get; }

        Services.IProjectLwTaskServiceInternal LwTasksService { get; }

        Task<CommentThread> CreateCommentThreadAsync(CommentThread thread);

        Task UpdateCommentThreadAsync(CommentThread thread);

        Task DeleteCommentThreadAsync(CommentThread thread);

        Task CreateCommentAsync(string threadGuid, string commentText, IEnumerable<Mention> mentions);

        Task UpdateCommentAsync(Comment comment, IEnumerable<Mention> mentions);

        Task DeleteCommentAsync(Comment comment);

        void OnCreateCommentThread(CommentThread thread);

        void OnUpdateCommentThread(CommentThread changedThread);

        void OnReleaseCommentThreadActiveDialogLock(string threadID);

        void OnDeleteCommentThread(CommentThread deletedThread);

        void OnCreateComment(CommentThread thread, Comment newComment);

        void OnDeleteComment(string threadGuid, string commentGuid);

        Task AddCommentFromRepositoryAsync(string threadGuid, string commentGuid);

        Task UpdateCommentFromRepositoryAsync(string threadGuid, string commentGuid);

        Task UpdateCommentThreadFromReposytoryAsync(string threadGuid);

        Task UpdateCommentThreadStatusAsync(CommentThread thread);

        IEnumerable<string> GetUserIDs();

        void SetActiveDocument(IDocumentInfo document);

        Task<byte[]> GetDesignScreenshotAsync(string screenshotUrl);

        /// <summary>
        /// Takes one thread and returns a bool, so it can serve as a predicate over the threads
        /// returned by GetCommentThreads.
        /// </summary>
        bool Filter(CommentThread thread);

        string GetCommentThreadLink(string selectedThreadID);

        void ProceedOfflineComments(string managedProjectGuid);

        Task RestoreDetachedCommentsAsync(DocumentIdentity oldDocument, DocumentIdentity newDocument);

        /// <summary>
        /// These three methods take the Sdk task model rather than a CommentThread.
        /// </summary>
        void AddGeneralTaskThread(Sdk.DxpAppServer.Contracts.LwTasks.LwTaskModel task);
        void UpdateGeneralTaskThread(Sdk.DxpAppServer.Contracts.LwTasks.LwTaskModel task);
        void DeleteGeneralTaskThread(Sdk.DxpAppServer.Contracts.LwTasks.LwTaskModel task);

        void UpdateGeneralTaskCommentMessage(string taskGuid, Sdk.DxpAppServer.Contracts.LwTasks.LwTaskMessageModel message);
    }
}
