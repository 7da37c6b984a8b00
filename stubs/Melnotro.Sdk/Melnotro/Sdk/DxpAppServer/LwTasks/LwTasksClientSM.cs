// Stand-in for the host SDK's tasks-service client Melnotro.Sdk.DxpAppServer.LwTasks.LwTasksClientSM: a project's general tasks and their messages, kept in memory and shared by every client in the process; an empty session is refused with "Access denied!".
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Melnotro.Sdk.DxpAppServer.Contracts.Comments.DTO;
using Melnotro.Sdk.DxpAppServer.Contracts.LwTasks;

namespace Melnotro.Sdk.DxpAppServer.LwTasks
{
    public class LwTasksClientSM
    {
        private static readonly Dictionary<string, List<LwTaskWithMessagesModel>> tasks = new Dictionary<string, List<LwTaskWithMessagesModel>>();
        private readonly string serviceUrl;

        public LwTasksClientSM(string serviceUrl, string serviceVersion)
        {
            this.serviceUrl = serviceUrl;
        }

        public string SessionId { get; set; }

        public Task<LwTasksMetaInfo> GetProjectLwTaskMetainfoAsync(string globalSessionId, string sessionId, string projectGuid)
        {
            Tasks(sessionId, projectGuid);
            return Task.FromResult(new LwTasksMetaInfo());
        }

        public Task<LwTaskWithMessagesModel[]> GetGeneralTasksAsync(string globalSessionId, string sessionId, string projectGuid, bool includeMessages)
        {
            lock (tasks)
                return Task.FromResult(Tasks(sessionId, projectGuid)
                    .Select(t => new LwTaskWithMessagesModel { Task = t.Task, Messages = includeMessages ? t.Messages.ToList() : new List<LwTaskMessageModel>() })
                    .ToArray());
        }

        public Task DeleteGeneralTaskAsync(string globalSessionId, string sessionId, string projectGuid, string taskGuid)
        {
            lock (tasks)
                Tasks(sessionId, projectGuid).Remove(Find(sessionId, projectGuid, taskGuid));
            return Task.CompletedTask;
        }

        public Task UpdateProjectLwTaskAsync(string globalSessionId, string sessionId, string projectGuid, string taskGuid, DTOJsonPatchDocument update)
        {
            lock (tasks)
                update.ApplyTo(Find(sessionId, projectGuid, taskGuid).Task);
            return Task.CompletedTask;
        }

        public Task AddCommentMessageToTaskAsync(string globalSessionId, string sessionId, string projectGuid, string taskGuid, LwTaskMessageModel message)
        {
            lock (tasks)
            {
                message.Guid = Guid.NewGuid().ToString();
                message.CreatedAt = message.LastModifiedAt = DateTime.UtcNow;
                Find(sessionId, projectGuid, taskGuid).Messages.Add(message);
            }
            return Task.CompletedTask;
        }

        public Task UpdateTaskCommentMessageAsync(string globalSessionId, string sessionId, string projectGuid, string taskGuid, LwTaskMessageModel message)
        {
            lock (tasks)
            {
                var stored = Find(sessionId, projectGuid, taskGuid).Messages.First(m => m.Guid == message.Guid);
                stored.Text = message.Text;
                stored.Metadata = message.Metadata;
                stored.LastModifiedAt = DateTime.UtcNow;
            }
            return Task.CompletedTask;
        }

        public Task DeleteTaskCommentMessageAsync(string globalSessionId, string sessionId, string projectGuid, string taskGuid, string messageGuid)
        {
            lock (tasks)
                Find(sessionId, projectGuid, taskGuid).Messages.RemoveAll(m => m.Guid == messageGuid);
            return Task.CompletedTask;
        }

        private List<LwTaskWithMessagesModel> Tasks(string sessionId, string projectGuid)
        {
            if (string.IsNullOrEmpty(sessionId))
                throw new InvalidOperationException("Access denied!");
            string key = serviceUrl + "|" + projectGuid;
            if (!tasks.TryGetValue(key, out var list))
                tasks[key] = list = new List<LwTaskWithMessagesModel>();
            return list;
        }

        private LwTaskWithMessagesModel Find(string sessionId, string projectGuid, string taskGuid) =>
            Tasks(sessionId, projectGuid).FirstOrDefault(t => t.Task.Guid == taskGuid)
            ?? throw new KeyNotFoundException("Task " + taskGuid + " not found");
    }
}
