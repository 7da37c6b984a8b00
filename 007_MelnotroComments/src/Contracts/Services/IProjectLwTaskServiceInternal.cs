/*
 * Project-scoped task service. Unlike the repository contract, its methods take no session id or
 * project GUID, so the project context comes from the implementation. It holds the loaded meta
 * info and sets assignee, priority and status by task GUID. It manages general tasks and their
 * comment messages, built from plain text plus mentions. It also subscribes to and unsubscribes
 * from a project channel, and each of these two calls returns a bool.
 */
using Melnotro.Comments.Contracts.Events;
using Melnotro.Comments.Contracts.Model;
using Melnotro.Sdk.DxpAppServer.Contracts.LwTasks;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Melnotro.Comments.Contracts.Services
{
    public interface IProjectLwTaskServiceInternal
    {
        LwTasksMetaInfo LwTasksMetaInfo { get; }
        Task<bool> TryLoadProjectLwTaskMetainfoAsync();
        Task SetLwTaskAssigneeAsync(string taskGuid, string assigneeGuid);
        Task SetLwTaskPriorityAsync(string taskGuid, string priority);
        Task SetLwTaskStatusAsync(string taskGuid, string satatus);

        Task<LwTaskWithMessagesModel[]> GetGeneralTasksAsync();
        Task DeleteGeneralTaskAsync(string taskGuid);
        Task AddCommentMessageToTaskAsync(string taskGuid, string commentText, IEnumerable<Mention> mentions);
        Task UpdateTaskCommentMessageAsync(string taskGuid, string commentMessageGuid, string commentText, IEnumerable<Mention> mentions);
        Task DeleteTaskCommentMessageAsync(string taskGuid, string commentMessageGuid);
        void OpenLwTask(string lwtaskId);
        bool SubscribeToProjectChannel();
        bool UnsibscribeFromProjectChannel();
    }
}
