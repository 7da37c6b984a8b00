/*
 * Handles lightweight tasks for one project: it loads task metainfo, patches a task's assignee,
 * priority and status, reads and deletes general tasks, manages task comment messages, opens a
 * task link, and subscribes to a dashboard websocket channel. Each server call first checks that
 * the feature is available and that a repository exists, then reads the project's session id from
 * settings. The repository is created once, on first use, from the project's task service URL.
 * When these guards fail, methods return false, null or nothing.
 */
using Melnotro.Comments.Contracts;
using Melnotro.Comments.Contracts.Model;
using Melnotro.Comments.Contracts.DataProvider;
using Melnotro.Comments.Contracts.Services;
using Melnotro.Comments.Helpers;
using Melnotro.Dxp.Classes;
using Melnotro.Dxp.Classes.Utils;
using Melnotro.Sdk.DxpAppServer.Common;
using Melnotro.Sdk.DxpAppServer.Contracts.Comments.DTO;
using Melnotro.Sdk.DxpAppServer.Contracts.LwTasks;
using Melnotro.Sdk.DxpAppServer.Contracts.LwTasks.Enum;
using Autofac;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Rt_EDMS;

namespace Melnotro.Comments.DataProvider
{
    internal class ProjectLwTaskServiceInternal: IProjectLwTaskServiceInternal
    {
        private const string LwTasksDashboardChannelPrefix = "LwTasks.Dashboard";
        private readonly object createRepoLock = new object();
        private readonly IProjectInfo project;
        private readonly IUserConnectionsProvider connectionsProvider;
        private readonly IProjectSettings settings;
        private readonly IComponentContext componentContext;
        /// <summary>
        /// Null until the first successful GetOrCreateRepository; written only under
        /// createRepoLock.
        /// </summary>
        private IProjectLwTaskRepository repository;

        /// <summary>
        /// Cached after the first non-null load; it stays null while loads fail, so later calls
        /// retry.
        /// </summary>
        private LwTasksMetaInfo lwtasksMetaInfo;

        public ProjectLwTaskServiceInternal(IProjectInfo project, IProjectSettings settings, 
            IUserConnectionsProvider connectionsProvider, IComponentContext componentContext)
        {
            this.project = project;
            this.connectionsProvider = connectionsProvider;
            this.settings = settings;
            this.componentContext = componentContext;
        }

        private IProjectLwTaskRepository GetOrCreateRepository()
        {
            // Fast path without the lock once the repository exists; the lock plus the second null
            // check below keep two threads from each resolving one.
            if (repository != null)
            {
                return repository;
            }
            lock (createRepoLock)
            {
                if (repository == null)
                {
                    var lwTaskServiceUrl = settings.GetLwTaskServiceUrl(project);
                    if (string.IsNullOrEmpty(lwTaskServiceUrl))
                    {
                        // An empty URL leaves repository null and is not cached, so every later
                        // access asks settings again.
                        return null;
                    }

                    // The URL is passed as the repository's first constructor argument.
                    repository = componentContext.Resolve<IProjectLwTaskRepository>(
                        new PositionalParameter(0, lwTaskServiceUrl));
                }

                return repository;
            }
        }

        /// <summary>
        /// Each read calls GetOrCreateRepository, so a method that checks it for null and then uses
        /// it reads it twice.
        /// </summary>
        private IProjectLwTaskRepository Repository => GetOrCreateRepository();

        private bool IsLwTasksFeatureAvailable =>
            connectionsProvider.IsLightWeightTasksFeatureAvailable && (project.IsSharedWithMe && DxpHelper.IsLoggedIn || DxpHelper.IsConnectedToProjectServer(project.ServerGUID));

        /// <summary>
        /// For a GUID of abc this gives LwTasks.Dashboard.abc.
        /// </summary>
        private string LwTasksDashboardWsChannel => $"{LwTasksDashboardChannelPrefix}.{project.ManagedProjectGUID}";
        public LwTasksMetaInfo LwTasksMetaInfo => lwtasksMetaInfo;

        public async Task<bool> TryLoadProjectLwTaskMetainfoAsync()
        {
            // The feature check runs first, so Repository is not created when the feature is off.
            if (!IsLwTasksFeatureAvailable || Repository == null)
            {
                return false;
            }

            // The metainfo is fetched once; a later call with a cached value only repeats the
            // availability and repository checks.
            if (lwtasksMetaInfo == null)
            {
                var sessionId = settings.GetSessionId(project);
                // Without a session id the load is reported as failed and nothing is cached.
                if (string.IsNullOrEmpty(sessionId))
                {
                    return false;
                }

                lwtasksMetaInfo = await Repository.GetProjectLwTaskMetainfoAsync(sessionId, project.ManagedProjectGUID);
            }

            return lwtasksMetaInfo != null;
        }

        public async Task SetLwTaskAssigneeAsync(string taskGuid, string assigneeGuid)
        {
            await DoUpdateUpdateProjectLwTaskAsync(taskGuid, "/assigneeGuid", assigneeGuid);
        }

        public async Task SetLwTaskPriorityAsync(string taskGuid, string priority)
        {
            await DoUpdateUpdateProjectLwTaskAsync(taskGuid, "/priority", priority);
        }

        public async Task SetLwTaskStatusAsync(string taskGuid, string status)
        {
            await DoUpdateUpdateProjectLwTaskAsync(taskGuid, "/status", status);
        }

        public void OpenLwTask(string lwtaskId)
        {
            if (!IsLwTasksFeatureAvailable)
            {
                return;
            }

            // Only the feature check applies here; the link comes from settings and no repository
            // is needed.
            var lwTaskUrl = settings.GetProjetLwTaskLink(project, lwtaskId);

            if (!string.IsNullOrEmpty(lwTaskUrl))
            {
                ProcessHelper.SafeStartProcess(lwTaskUrl);
            }
        }

        private async Task DoUpdateUpdateProjectLwTaskAsync(string taskGuid, string propertyPath, string propertyValue)
        {
            if (!IsLwTasksFeatureAvailable || Repository == null)
            {
                return;
            }

            // A missing session id makes the update a silent no-op.
            var sessionId = settings.GetSessionId(project);
            if (string.IsNullOrEmpty(sessionId))
            {
                return;
            }

            // Builds a one-operation JSON patch, for example replacing /status with the given
            // value, so the request carries only that one property.
            var patch = new DTOJsonPatchDocument();
            patch.ReplaceProperty(propertyPath, propertyValue);
            await Repository.UpdateProjectLwTaskAsync(sessionId, project.ManagedProjectGUID, taskGuid, patch);
        }

        public async Task<LwTaskWithMessagesModel[]> GetGeneralTasksAsync()
        {
            if (!IsLwTasksFeatureAvailable || Repository == null)
            {
                return null;
            }

            var sessionId = settings.GetSessionId(project);
            // includeMessages asks for each task's messages along with the tasks.
            return await Repository.GetGeneralTasksAsync(sessionId, project.ManagedProjectGUID, includeMessages: true);
        }

        public async Task DeleteGeneralTaskAsync(string taskGuid)
        {
            if (!IsLwTasksFeatureAvailable || Repository == null)
            {
                return;
            }
            var sessionId = settings.GetSessionId(project);
            await Repository.DeleteGeneralTaskAsync(sessionId, project.ManagedProjectGUID, taskGuid);
        }

        public async Task AddCommentMessageToTaskAsync(string taskGuid, string commentText, IEnumerable<Mention> mentions)
        {
            if (!IsLwTasksFeatureAvailable || Repository == null)
            {
                return;
            }

            var sessionId = settings.GetSessionId(project);
            // A new message gets an empty Guid; updates pass the existing message GUID instead.
            var messageModel = CreateTaskMessageModel(commentText, string.Empty, mentions);
            await Repository.AddCommentMessageToTaskAsync(sessionId, project.ManagedProjectGUID, taskGuid, messageModel);
        }

        public async Task UpdateTaskCommentMessageAsync(string taskGuid, string commentMessageGuid, string commentText,
            IEnumerable<Mention> mentions)
        {
            if (!IsLwTasksFeatureAvailable || Repository == null)
            {
                return;
            }

            var sessionId = settings.GetSessionId(project);
            var messageModel = CreateTaskMessageModel(commentText, commentMessageGuid, mentions);
            await Repository.UpdateTaskCommentMessageAsync(sessionId, project.ManagedProjectGUID, taskGuid, messageModel);
        }

        public async Task DeleteTaskCommentMessageAsync(string taskGuid, string commentMessageGuid)
        {
            if (!IsLwTasksFeatureAvailable || Repository == null)
            {
                return;
            }

            var sessionId = settings.GetSessionId(project);
            await Repository.DeleteTaskCommentMessageAsync(sessionId, project.ManagedProjectGUID, taskGuid, commentMessageGuid);
        }

        public bool SubscribeToProjectChannel()
        {
            // Both the server manager and its notification service may be null; either null, or a
            // disconnected service, falls through to the warning and false.
            var notificationService = DXP.Edms.GetDxpServerManager()?.GetNotificationService();
            if (notificationService?.GetConnected() == true)
            {
                // Already being subscribed counts as success, so repeated calls do not subscribe
                // twice.
                return notificationService.IsSubscribed(LwTasksDashboardWsChannel) ||
                       notificationService.Subscribe(LwTasksDashboardWsChannel);
            }

            LogNotificationServiceFailure("Subscribe to", LwTasksDashboardWsChannel, notificationService != null);
            return false;
        }

        public bool UnsibscribeFromProjectChannel()
        {
            var notificationService = DXP.Edms.GetDxpServerManager()?.GetNotificationService();
            if (notificationService?.GetConnected() == true)
            {
                // Not being subscribed counts as success; otherwise the result of the unsubscribe
                // is returned.
                return !notificationService.IsSubscribed(LwTasksDashboardWsChannel) ||
                       notificationService.UnSubscribe(LwTasksDashboardWsChannel);
            }

            LogNotificationServiceFailure("Unsubscribe from", LwTasksDashboardWsChannel, notificationService != null);
            return false;
        }

        private void LogNotificationServiceFailure(string action, string channel, bool isNotificationServiceAvailable)
        {
            // The flag picks the reason: a present but disconnected service logs is Not connected,
            // and a missing one logs is Null.
            Logger.Warn($"Cannot {action} websocket channel {channel} as NotificationsService {(isNotificationServiceAvailable ? "is Not connected" : "is Null")}");
        }

        private LwTaskMessageModel CreateTaskMessageModel(string commentText, string commentMessageGuid,
            IEnumerable<Mention> mentions)
        {
            var messageModel = new LwTaskMessageModel
            {
                Guid = commentMessageGuid,
                Text = commentText,
                Metadata = new LwTaskMessageMetadataModel()
            };

            // The mentions list stays null when there are none, so Metadata carries no empty list.
            if (mentions != null && mentions.Any())
            {
                messageModel.Metadata.Mentions = new List<LwTaskMentionModel>();
                foreach (var mention in mentions)
                {
                    // Only user and group trustees become mentions; any other type is skipped.
                    switch (mention.MentionType)
                    {
                        case AclTrusteeType.User:
                            messageModel.Metadata.Mentions.Add(new LwTaskMentionModel
                            {
                                MentionType = LwTaskMentionType.User, User = new LwTaskUserModel { Id = mention.MentionGuid }
                            });
                            break;
                        case AclTrusteeType.Group:
                            messageModel.Metadata.Mentions.Add(new LwTaskMentionModel
                            {
                                MentionType = LwTaskMentionType.Group, Group = new LwTaskMentionGroupModel { Id = mention.MentionGuid }
                            });
                            break;
                    }
                }
            }

            return messageModel;
        }
    }
}
