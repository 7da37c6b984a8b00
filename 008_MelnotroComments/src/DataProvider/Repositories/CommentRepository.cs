/*
 * Wraps the comments service client in async methods that pass each request through
 * CallWrapperHelper's session-expired handling. Most methods store the caller's session id on the
 * one shared client and also pass it as an argument, so the client's SessionId holds whichever
 * call set it last. Creating and updating comments uses a mentions-aware endpoint only when
 * mentions are supplied. The thread list, settings and screenshot reads turn a null result into an
 * empty collection.
 */
using Melnotro.Comments.Contracts.DataProvider;
using Melnotro.Comments.Helpers;
using Melnotro.Sdk.DxpAppServer;
using Melnotro.Sdk.DxpAppServer.Contracts.Comments.DTO;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Melnotro.Comments.DataProvider.Repositories
{
    /// <summary>
    /// Provides methods to interact with comment client
    /// </summary>
    internal class CommentRepository : ICommentRepository
    {
        /// <summary>
        /// Created once per repository and reused by every method, so its SessionId is state shared
        /// across concurrent calls.
        /// </summary>
        private readonly CommentsServiceClientSM client;

        public CommentRepository(string serviceUrl)
        {
            // The service address comes from the caller; the API version string is fixed.
            this.client = new CommentsServiceClientSM(serviceUrl, "1.0");
        }

        /// <inheritdoc />
        public async Task<DTOCommentThread> CreateCommentThreadAsync(
            string sessionId,
            string entityGuid,
            DTONewCommentThread newCommentThread)
        {
            this.client.SessionId = sessionId;

            // The created thread is returned as the wrapper yields it, with no null substitute,
            // unlike the list reads further down.
            return await CallWrapperHelper.RunAndHandleSessionExpiredAsync(() => this.client.CreateCommentThread(
                    sessionId, 
                    entityGuid, 
                    newCommentThread));
        }

        /// <inheritdoc />
        public async Task UpdateCommentThreadAsync(
            string sessionId,
            string entityGuid,
            string threadGuid,
            DTOJsonPatchDocument update)
        {
            this.client.SessionId = sessionId;

            await CallWrapperHelper.RunAndHandleSessionExpiredAsync(() => this.client.UpdateCommentThread(
                    sessionId, 
                    entityGuid, 
                    threadGuid, 
                    update));
        }

        /// <inheritdoc />
        public async Task UpdateCommentAsync(
           string sessionId,
           string entityGuid,
           string threadGuid,
           string commentGuid,
           string commentText,
           DTOMentionOperation[] mentions)
        {
            this.client.SessionId = sessionId;

            // Null or empty mentions take the plain path. For example, an empty array makes Any()
            // false, so UpdateComment is called without mentions.
            if (mentions?.Any() == true)
            {
                await CallWrapperHelper.RunAndHandleSessionExpiredAsync(() => this.client.UpdateCommentWithMentions(
                    sessionId,
                    entityGuid,
                    threadGuid,
                    commentGuid,
                    commentText,
                    mentions));
                // Returning here keeps the plain update from running as well.
                return;
            }

            #pragma warning disable CS0618
            await CallWrapperHelper.RunAndHandleSessionExpiredAsync(() => this.client.UpdateComment(
                    sessionId,
                    entityGuid,
                    threadGuid,
                    commentGuid,
                    commentText));
            #pragma warning restore CS0618
        }

        /// <inheritdoc />
        public async Task DeleteCommentAsync(
            string sessionId,
            string entityGuid,
            string threadGuid,
            string commentGuid)
        {
            this.client.SessionId = sessionId;

            // A single comment is identified by its entity, thread and comment GUIDs. Deleting a
            // whole thread is a separate call below.
            await CallWrapperHelper.RunAndHandleSessionExpiredAsync(() => this.client.DeleteComment(
                    sessionId,
                    entityGuid,
                    threadGuid,
                    commentGuid));
        }

        /// <inheritdoc />
        public async Task DeleteCommentThreadAsync(
            string sessionId,
            string entityGuid,
            string threadGuid)
        {
            this.client.SessionId = sessionId;

            await CallWrapperHelper.RunAndHandleSessionExpiredAsync(() => this.client.DeleteCommentThread(
                    sessionId,
                    entityGuid,
                    threadGuid));
        }

        /// <inheritdoc />
        public async Task<DTOComment> AddCommentAsync(
            string sessionId,
            string entityGuid,
            string threadGuid,
            string commentText,
            DTOMentionOperation[] mentions)
        {
            this.client.SessionId = sessionId;

            // Same rule as the update: a non-empty mentions array selects the with-mentions
            // endpoint, and anything else uses CreateComment.
            if (mentions?.Any() == true)
            {
                return await CallWrapperHelper.RunAndHandleSessionExpiredAsync(() => this.client.CreateCommentWithMentions(
                    sessionId,
                    entityGuid,
                    threadGuid,
                    commentText,
                    mentions));
            }

            return await CallWrapperHelper.RunAndHandleSessionExpiredAsync(() => this.client.CreateComment(
                sessionId,
                entityGuid,
                threadGuid,
                commentText));
        }

        /// <inheritdoc />
        public async Task<DTOCommentThread> GetCommentThreadAsync(
            string sessionId,
            string entityGuid,
            string threadId)
        {
            this.client.SessionId = sessionId;

            // A single thread is fetched by id and returned without a substitute for null.
            return await CallWrapperHelper.RunAndHandleSessionExpiredAsync(() => this.client.GetCommentThread(
                    sessionId,
                    entityGuid,
                    threadId));
        }

        /// <inheritdoc />
        public async Task<List<DTOCommentThread>> GetCommentThreadsAsync(string sessionId, string entityGuid, string query = null)
        {
            this.client.SessionId = sessionId;

            // A null result becomes a new empty list, so callers can enumerate it without a null
            // check.
            return await CallWrapperHelper.RunAndHandleSessionExpiredAsync(() =>
                this.client.GetCommentThreads(
                    sessionId,
                    entityGuid,
                    query)) ?? Enumerable.Empty<DTOCommentThread>().ToList();
        }

        /// <inheritdoc />
        public async Task<DTOComment> GetCommentAsync(
            string sessionId,
            string entityGuid,
            string threadGuid,
            string commentGuid)
        {
            this.client.SessionId = sessionId;

            return await CallWrapperHelper.RunAndHandleSessionExpiredAsync(() => this.client.GetComment(
                    sessionId,
                    entityGuid,
                    threadGuid,
                    commentGuid));
        }

        /// <inheritdoc />
        public async Task<IEnumerable<DTOUserSetting>> GetUserSettingsAsync(string sessionId, string entityGuid)
        {
            this.client.SessionId = sessionId;

            // Null becomes an empty sequence here; unlike the thread list, the result is typed
            // only as IEnumerable.
            return await CallWrapperHelper.RunAndHandleSessionExpiredAsync(() =>
                this.client.GetUserSettings(
                    sessionId,
                    entityGuid)) ?? Enumerable.Empty<DTOUserSetting>();
        }

        /// <inheritdoc />
        public void UpdateUserSetting(string sessionId, string entityGuid, DTOUserSetting[] setting)
        {
            // The only synchronous method. It goes through the non-async wrapper and passes the
            // session id only as an argument, without setting the client's SessionId.
            CallWrapperHelper.RunAndHandleSessionExpired(() =>
                this.client.UpdateUserSetting(
                    sessionId,
                    entityGuid,
                    setting));
        }

        /// <inheritdoc />
        public async Task<byte[]> GetDesignScreenshotAsync(string url)
        {
            // Takes a URL and no session id; a null download becomes a zero-length array instead
            // of null.
            return await CallWrapperHelper.RunAndHandleSessionExpiredAsync(() =>
                this.client.GetDesignScreenshotAsync(url)) ?? Enumerable.Empty<byte>().ToArray();
        }
    }
}
