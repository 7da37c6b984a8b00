/*
 * Declares the remote task store for a managed project. Every method takes a session id and a
 * managed project GUID first, and most then take a task GUID. Task updates are sent as a
 * DTOJsonPatchDocument, and task comment messages are added, updated and deleted one at a time.
 * GetGeneralTasksAsync returns tasks with or without their messages.
 */
using Melnotro.Sdk.DxpAppServer.Contracts.Comments.DTO;
using Melnotro.Sdk.DxpAppServer.Contracts.LwTasks;
using System.Threading.Tasks;

namespace Melnotro.Comments.Contracts.DataProvider
{
    public interface IProjectLwTaskRepository
    {
        Task<LwTasksMetaInfo> GetProjectLwTaskMetainfoAsync(string sessionId, string managedProjectGUID);
        Task UpdateProjectLwTaskAsync(string sessionId, string managedProjectGUID, string taskGuid, DTOJsonPatchDocument update);
        Task<LwTaskWithMessagesModel[]> GetGeneralTasksAsync(string sessionId, string managedProjectGUID, bool includeMessages);
        Task DeleteGeneralTaskAsync(string sessionId, string managedProjectGUID, string taskGuid);
        Task AddCommentMessageToTaskAsync(string sessionId, string managedProjectGUID, string taskGuid, LwTaskMessageModel commentMessage);
        Task UpdateTaskCommentMessageAsync(string sessionId, string managedProjectGUID, string taskGuid, LwTaskMessageModel commentMessage);
        Task DeleteTaskCommentMessageAsync(string sessionId, string managedProjectGUID, string taskGuid, string commentMessageGuid);
    }
}
