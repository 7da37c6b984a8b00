/*
 * Wraps the LwTasksClientSM client in async methods, each routed through CallWrapperHelper's
 * session-expired handling. Every method stores the caller's session id on the shared client. It
 * then passes the global session id from DxpHelper, the caller's session id and the managed
 * project GUID, followed by the task-specific arguments. Results are returned as the wrapped calls
 * produce them, with no empty substitutes.
 */
using Melnotro.Comments.Contracts.DataProvider;
using Melnotro.Comments.Helpers;
using Melnotro.Sdk.DxpAppServer.Contracts.Comments.DTO;
using Melnotro.Sdk.DxpAppServer.Contracts.LwTasks;
using Melnotro.Sdk.DxpAppServer.LwTasks;
using System.Threading.Tasks;

namespace Melnotro.Comments.DataProvider.Repositories
{
    /// <summary>
    /// Provides methods to interact with lw tasks client
    /// </summary>
    internal class ProjectLwTaskRepository : IProjectLwTaskRepository
    {
        /// <summary>
        /// One client per repository. Each call overwrites its SessionId, so it reflects the most
        /// recent caller.
        /// </summary>
        private readonly LwTasksClientSM client;

        public ProjectLwTaskRepository(string serviceUrl)
        {
            // The API version is fixed; only the service address varies.
            this.client = new LwTasksClientSM(serviceUrl, "1.0");
        }

        /// <inheritdoc />
        public async Task<LwTasksMetaInfo> GetProjectLwTaskMetainfoAsync(string sessionId, string managedProjectGUID)
        {
            this.client.SessionId = sessionId;

            // DxpHelper.GetGlobalSessionID() is called on each request, not cached in the
            // repository.
            return await CallWrapperHelper.RunAndHandleSessionExpiredAsync(() => this.client.GetProjectLwTaskMetainfoAsync(DxpHelper.GetGlobalSessionID(), sessionId, managedProjectGUID));
        }

        /// <inheritdoc />
        public async Task<LwTaskWithMessagesModel[]> GetGeneralTasksAsync(string sessionId, string managedProjectGUID, bool includeMessages)
        {
            this.client.SessionId = sessionId;

            // includeMessages is forwarded unchanged, so the caller decides whether the returned
            // tasks carry their messages.
            return await CallWrapperHelper.RunAndHandleSessionExpiredAsync(() =>
                    this.client.GetGeneralTasksAsync(DxpHelper.GetGlobalSessionID(), sessionId, managedProjectGUID, includeMessages));
        }

        /// <inheritdoc />
        public async Task DeleteGeneralTaskAsync(string sessionId, string managedProjectGUID, string taskGuid)
        {
            this.client.SessionId = sessionId;

            await CallWrapperHelper.RunAndHandleSessionExpiredAsync(() => this.client.DeleteGeneralTaskAsync(
                    DxpHelper.GetGlobalSessionID(), sessionId, managedProjectGUID, taskGuid));
        }
        /// <inheritdoc />
        public async Task UpdateProjectLwTaskAsync(string sessionId, string managedProjectGUID, string taskGuid, DTOJsonPatchDocument update)
        {
            this.client.SessionId = sessionId;

            // The patch document is sent exactly as the caller built it; this class doesn't
            // inspect it.
            await CallWrapperHelper.RunAndHandleSessionExpiredAsync(() => this.client.UpdateProjectLwTaskAsync(
                    DxpHelper.GetGlobalSessionID(), sessionId, managedProjectGUID, taskGuid, update));
        }

        /// <inheritdoc />
        public async Task AddCommentMessageToTaskAsync(string sessionId, string managedProjectGUID, string taskGuid, LwTaskMessageModel commentMessage)
        {
            this.client.SessionId = sessionId;

            // Task messages are targeted by task GUID. Add and update send the whole message
            // model, while delete sends only the message GUID.
            await CallWrapperHelper.RunAndHandleSessionExpiredAsync(() =>
                    this.client.AddCommentMessageToTaskAsync(DxpHelper.GetGlobalSessionID(), sessionId, managedProjectGUID, taskGuid, commentMessage));
        }

        /// <inheritdoc />
        public async Task UpdateTaskCommentMessageAsync(string sessionId, string managedProjectGUID, string taskGuid, LwTaskMessageModel commentMessage)
        {
            this.client.SessionId = sessionId;

            await CallWrapperHelper.RunAndHandleSessionExpiredAsync(() =>
                    this.client.UpdateTaskCommentMessageAsync(DxpHelper.GetGlobalSessionID(), sessionId, managedProjectGUID, taskGuid, commentMessage));
        }

        /// <inheritdoc />
        public async Task DeleteTaskCommentMessageAsync(string sessionId, string managedProjectGUID, string taskGuid, string commentMessageGuid)
        {
            this.client.SessionId = sessionId;

            await CallWrapperHelper.RunAndHandleSessionExpiredAsync(() =>
                    this.client.DeleteTaskCommentMessageAsync(DxpHelper.GetGlobalSessionID(), sessionId, managedProjectGUID, taskGuid, commentMessageGuid));
        }
    }
}
