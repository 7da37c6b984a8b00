/*
 * Declares the asynchronous data-access contract for comment threads, comments, user settings and
 * design screenshots. It works with the server DTO types, not the model classes. Every member
 * except GetDesignScreenshotAsync takes a session id and an entity guid. Comments are addressed
 * through their thread guid, so a caller needs the thread's guid before it can read, edit or
 * delete that thread's comments.
 */
using Melnotro.Comments.Contracts.Model;
using Melnotro.Sdk.DxpAppServer.Contracts.Comments.DTO;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Melnotro.Comments.Contracts.DataProvider
{
    public interface ICommentRepository
    {
        /// <summary>
        /// Callers may leave out query, which then stays null.
        /// </summary>
        Task<List<DTOCommentThread>> GetCommentThreadsAsync(string sessionId, string entityGuid, string query = null);

        Task<DTOCommentThread> GetCommentThreadAsync(string sessionId, string entityGuid, string threadId);

        Task<DTOComment> GetCommentAsync(string sessionId, string entityGuid, string threadGuid, string commentGuid);

        Task<DTOComment> AddCommentAsync(string sessionId, string entityGuid, string threadGuid, string commentText,
                                         DTOMentionOperation[] mentions);

        Task<DTOCommentThread> CreateCommentThreadAsync(string sessionId, string entityGuid,
                                                        DTONewCommentThread newCommentThread);

        /// <summary>
        /// A thread change is sent as a JSON patch document, while a comment edit sends its new
        /// text and mention operations directly.
        /// </summary>
        Task UpdateCommentThreadAsync(string sessionId, string entityGuid, string threadGuid,
                                      DTOJsonPatchDocument update);

        Task UpdateCommentAsync(string sessionId, string entityGuid, string threadGuid, string commentGuid,
                                string commentText, DTOMentionOperation[] mentions);

        Task DeleteCommentAsync(string sessionId, string entityGuid, string threadGuid, string commentGuid);
        Task DeleteCommentThreadAsync(string sessionId, string entityGuid, string threadGuid);

        Task<IEnumerable<DTOUserSetting>> GetUserSettingsAsync(string sessionId, string entityGuid);

        /// <summary>
        /// Unlike the other members this one is synchronous and returns nothing, so the caller gets
        /// no task to await and no result.
        /// </summary>
        void UpdateUserSetting(string sessionId, string entityGuid, DTOUserSetting[] setting);
        /// <summary>
        /// Takes only a URL, with no session or entity, and returns the image as raw bytes.
        /// </summary>
        Task<byte[]> GetDesignScreenshotAsync(string url);
    }
}
