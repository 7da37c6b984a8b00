// Stand-in for the host SDK's comments-service client Melnotro.Sdk.DxpAppServer.CommentsServiceClientSM: keeps threads, comments and user settings in memory, per service URL and entity, shared by every client in the process; an empty session is refused with "Access denied!".
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Melnotro.Sdk.DxpAppServer.Contracts.Comments.DTO;

namespace Melnotro.Sdk.DxpAppServer
{
    public class CommentsServiceClientSM
    {
        private static readonly Dictionary<string, List<DTOCommentThread>> threads = new Dictionary<string, List<DTOCommentThread>>();
        private static readonly Dictionary<string, List<DTOUserSetting>> settings = new Dictionary<string, List<DTOUserSetting>>();
        private readonly string serviceUrl;

        public CommentsServiceClientSM(string serviceUrl, string serviceVersion)
        {
            this.serviceUrl = serviceUrl;
        }

        public string SessionId { get; set; }

        public Task<DTOCommentThread> CreateCommentThread(string sessionId, string entityGuid, DTONewCommentThread newThread)
        {
            lock (threads)
            {
                var list = Threads(sessionId, entityGuid);
                var now = DateTime.UtcNow;
                var thread = new DTOCommentThread
                {
                    Guid = Guid.NewGuid().ToString(),
                    ThreadNumber = list.Count == 0 ? 1 : list.Max(t => t.ThreadNumber) + 1,
                    CreatedAt = now, CreatedBy = sessionId, ModifiedAt = now, ModifiedBy = sessionId,
                    EntityId = entityGuid, Status = 1, AssignedTo = newThread.AssignedTo,
                    Properties = new Dictionary<string, string>(newThread.Properties),
                    Data = newThread.Data, Drawing = newThread.Drawing,
                    OriginalStateScreenshotUrl = newThread.Screenshot == null ? null : "data:image/png;base64," + newThread.Screenshot
                };
                thread.Comments.Add(NewComment(sessionId, newThread.Text, newThread.Mentions));
                list.Add(thread);
                return Task.FromResult(thread);
            }
        }

        public Task UpdateCommentThread(string sessionId, string entityGuid, string threadGuid, DTOJsonPatchDocument update)
        {
            lock (threads)
            {
                var thread = Thread(sessionId, entityGuid, threadGuid);
                update.ApplyTo(thread);
                thread.ModifiedAt = DateTime.UtcNow;
                thread.ModifiedBy = sessionId;
            }
            return Task.CompletedTask;
        }

        public Task DeleteCommentThread(string sessionId, string entityGuid, string threadGuid)
        {
            lock (threads)
                Threads(sessionId, entityGuid).Remove(Thread(sessionId, entityGuid, threadGuid));
            return Task.CompletedTask;
        }

        public Task<DTOCommentThread> GetCommentThread(string sessionId, string entityGuid, string threadGuid)
        {
            lock (threads)
                return Task.FromResult(Thread(sessionId, entityGuid, threadGuid));
        }

        public Task<List<DTOCommentThread>> GetCommentThreads(string sessionId, string entityGuid, string query)
        {
            lock (threads)
                return Task.FromResult(Threads(sessionId, entityGuid).ToList());
        }

        public Task<DTOComment> CreateComment(string sessionId, string entityGuid, string threadGuid, string text)
        {
            return CreateCommentWithMentions(sessionId, entityGuid, threadGuid, text, null);
        }

        public Task<DTOComment> CreateCommentWithMentions(string sessionId, string entityGuid, string threadGuid, string text, DTOMentionOperation[] mentions)
        {
            lock (threads)
            {
                var comment = NewComment(sessionId, text, mentions);
                Thread(sessionId, entityGuid, threadGuid).Comments.Add(comment);
                return Task.FromResult(comment);
            }
        }

        public Task<DTOComment> GetComment(string sessionId, string entityGuid, string threadGuid, string commentGuid)
        {
            lock (threads)
                return Task.FromResult(Comment(sessionId, entityGuid, threadGuid, commentGuid));
        }

        [Obsolete("Use UpdateCommentWithMentions.")]
        public Task UpdateComment(string sessionId, string entityGuid, string threadGuid, string commentGuid, string text)
        {
            return UpdateCommentWithMentions(sessionId, entityGuid, threadGuid, commentGuid, text, null);
        }

        public Task UpdateCommentWithMentions(string sessionId, string entityGuid, string threadGuid, string commentGuid, string text, DTOMentionOperation[] mentions)
        {
            lock (threads)
            {
                var comment = Comment(sessionId, entityGuid, threadGuid, commentGuid);
                comment.Text = text;
                comment.Mentions = Mentions(mentions);
                comment.ModifiedAt = DateTime.UtcNow;
                comment.ModifiedBy = sessionId;
            }
            return Task.CompletedTask;
        }

        public Task DeleteComment(string sessionId, string entityGuid, string threadGuid, string commentGuid)
        {
            lock (threads)
                Thread(sessionId, entityGuid, threadGuid).Comments.Remove(Comment(sessionId, entityGuid, threadGuid, commentGuid));
            return Task.CompletedTask;
        }

        public Task<List<DTOUserSetting>> GetUserSettings(string sessionId, string entityGuid)
        {
            lock (settings)
                return Task.FromResult(Settings(sessionId, entityGuid).ToList());
        }

        public void UpdateUserSetting(string sessionId, string entityGuid, DTOUserSetting[] changed)
        {
            lock (settings)
            {
                var list = Settings(sessionId, entityGuid);
                list.RemoveAll(s => changed.Any(c => c.Name == s.Name));
                list.AddRange(changed);
            }
        }

        /// <summary>Reads back a screenshot that this stand-in stored as a data URL.</summary>
        public Task<byte[]> GetDesignScreenshotAsync(string url)
        {
            int start = url?.IndexOf("base64,", StringComparison.Ordinal) ?? -1;
            return Task.FromResult(start < 0 ? null : Convert.FromBase64String(url.Substring(start + 7)));
        }

        private List<DTOCommentThread> Threads(string sessionId, string entityGuid)
        {
            if (string.IsNullOrEmpty(sessionId))
                throw new InvalidOperationException("Access denied!");
            string key = serviceUrl + "|" + entityGuid;
            if (!threads.TryGetValue(key, out var list))
                threads[key] = list = new List<DTOCommentThread>();
            return list;
        }

        private List<DTOUserSetting> Settings(string sessionId, string entityGuid)
        {
            if (string.IsNullOrEmpty(sessionId))
                throw new InvalidOperationException("Access denied!");
            string key = serviceUrl + "|" + entityGuid + "|" + sessionId;
            if (!settings.TryGetValue(key, out var list))
                settings[key] = list = new List<DTOUserSetting>();
            return list;
        }

        private DTOCommentThread Thread(string sessionId, string entityGuid, string threadGuid) =>
            Threads(sessionId, entityGuid).FirstOrDefault(t => t.Guid == threadGuid)
            ?? throw new KeyNotFoundException("Comment thread " + threadGuid + " not found");

        private DTOComment Comment(string sessionId, string entityGuid, string threadGuid, string commentGuid) =>
            Thread(sessionId, entityGuid, threadGuid).Comments.FirstOrDefault(c => c.Guid == commentGuid)
            ?? throw new KeyNotFoundException("Comment " + commentGuid + " not found");

        private static DTOComment NewComment(string sessionId, string text, IEnumerable<DTOMentionOperation> mentions)
        {
            var now = DateTime.UtcNow;
            return new DTOComment
            {
                Guid = Guid.NewGuid().ToString(), CreatedAt = now, CreatedBy = sessionId, ModifiedAt = now, ModifiedBy = sessionId,
                Text = text, Mentions = Mentions(mentions)
            };
        }

        private static List<DTOMention> Mentions(IEnumerable<DTOMentionOperation> mentions) =>
            mentions?.Select(m => new DTOMention { MentionGuid = m.MentionGuid, MentionType = m.MentionType }).ToList();
    }
}
