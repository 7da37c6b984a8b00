/*
 * Classifies raw notification strings, deserializes them and forwards each change to the comment
 * service of the project the message names. Comment notifications are recognised by a text check
 * and task dashboard notifications by parsing the JSON for an EntityType value. In both cases the
 * message is dropped when that project isn't loaded. The skipUpdateThreadIDs set is shared between
 * the calling thread and background tasks: while a comment add for a thread runs, thread-changed
 * notifications for that thread are ignored.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Collections.Generic;

using Melnotro.Comments.Contracts;
using Melnotro.Comments.Contracts.Model;
using Melnotro.Comments.Contracts.DataProvider;
using Newtonsoft.Json;
using Melnotro.Comments.DataProvider.Serialization;
using Melnotro.Sdk.DxpAppServer.Contracts.LwTasks.Events;
using Melnotro.Sdk.DxpAppServer.Contracts.LwTasks.Enum;
using Melnotro.Sdk.DxpAppServer.Contracts.LwTasks;
using Melnotro.Sdk.DxpAppServer.Contracts.Comments.DTO;
using Newtonsoft.Json.Linq;

namespace Melnotro.Comments.DataProvider.Notifications
{
    /// <summary>
    /// Provides methods for handling changes comming from notification
    /// </summary>
    internal class NotificationHandler
    {
        /// <summary>
        /// Used only to find the per-project service a notification applies to.
        /// </summary>
        private readonly ICommentServiceInternal commentService;

        /// <summary>
        /// Thread ids with a comment add in progress; guarded by locking the set itself.
        /// </summary>
        private readonly HashSet<string> skipUpdateThreadIDs = new HashSet<string>();

        public NotificationHandler(ICommentServiceInternal commentService)
        {
            this.commentService = commentService;
        }

        /// <summary>
        /// Handles the notification. Returns flag that indicates whether message is comment notification.
        /// </summary>
        /// <param name="message">The message.</param>
        /// <returns>true if message is comment notification; otherwise false</returns>
        public bool HandleNotification(string message)
        {
            // The comment check runs first, so a message that passes it is never tried as a task
            // event. Only this branch returns true; a task dashboard message is still processed,
            // but the method then reports false.
            if (IsCommentNotification(message))
            {
                CommentNotification notification = JsonConvert.DeserializeObject<CommentNotification>(message);
                var provider = commentService.GetLoadedProjectCommentService(notification.Data.ManagedProjectId);
                if (provider != null)
                {
                    ProcessNotification(notification, provider);
                }
                return true;
            }
            else if (IsLwTaskDashboardNotification(message))
            {
                LwTaskDashboardNotificationEvent notification = JsonConvert.DeserializeObject<LwTaskDashboardNotificationEvent>(message);
                // For task dashboard events, the event's Guid is used as the project id.
                var provider = commentService.GetLoadedProjectCommentService(notification.Guid);
                if (provider != null)
                {
                    ProcessNotification(notification, provider);
                }
            }

            return false;
        }

        private void ProcessNotification(LwTaskDashboardNotificationEvent notification, IProjectCommentServiceInternal provider)
        {
            // Events without a TaskEvent part are ignored.
            if (notification.TaskEvent != null)
            {
                var task = notification.TaskEvent.Task;
                // Only tasks with no ThreadGuid reach the switch; a null Task also passes this
                // check.
                if (!string.IsNullOrEmpty(task?.ThreadGuid))
                {
                    //return if task created from model panel
                    return;
                }

                switch (notification.TaskEvent.Event)
                {
                    case LwTaskNotificationEventType.ThreadAdded:
                        provider.AddGeneralTaskThread(task);
                        break;

                    case LwTaskNotificationEventType.ThreadChanged:
                        provider.UpdateGeneralTaskThread(task);
                        break;

                    case LwTaskNotificationEventType.ThreadMemberChanged:
                        var comment = notification.TaskEvent.Message;
                        // A deleted message is removed by thread and message id. Every other
                        // message event type is sent as an update carrying the whole message.
                        if (notification.TaskEvent.MessageEventType.Value == LwTaskMessageNotificationEventType.ThreadMessageDeleted)
                        {
                            provider.OnDeleteComment(notification.TaskEvent.Guid, comment.Guid);
                        }
                        else
                        {
                            provider.UpdateGeneralTaskCommentMessage(notification.TaskEvent.Guid, comment);
                        }
                        break;

                    case LwTaskNotificationEventType.ThreadDeleted:
                        provider.DeleteGeneralTaskThread(task);
                        break;
                }
            }
        }

        private void ProcessNotification(CommentNotification notification, IProjectCommentServiceInternal provider)
        {
            // CommentThreadAdded has no case, so it and any unrecognised action do nothing.
            switch (notification.Action)
            {
                case CommentNotification.CommentThreadChangedAction:
                    bool skipUpdate;
                    lock (this.skipUpdateThreadIDs)
                    {
                        skipUpdate = this.skipUpdateThreadIDs.Contains(notification.Data.ThreadId);
                    }
                    if (skipUpdate)
                    {
                        break;
                    }
                    // The refresh runs on the thread pool so the notification thread isn't held
                    // up; the returned task is not awaited.
                    Task.Run(() =>
                    {
                        string threadId = notification.Data.ThreadId;
                        provider.UpdateCommentThreadFromReposytoryAsync(threadId);
                    });
                    break;
                case CommentNotification.CommentThreadDeletedAction:
                    // The thread object is built only from the notification's own data and passed
                    // to the provider, with no repository call.
                    var thread = CommentsFactory.CreateThread(notification.Data);
                    provider.OnDeleteCommentThread(thread);
                    break;
                case CommentNotification.CommentAddedAction:
                    // The id is added before the task starts. A CommentThreadChanged for the same
                    // thread that arrives while the add runs is then skipped instead of starting a
                    // second refresh.
                    lock (this.skipUpdateThreadIDs)
                    {
                        this.skipUpdateThreadIDs.Add(notification.Data.ThreadId);
                    }
                    Task.Run(() =>
                    {
                        string threadId = notification.Data.ThreadId;
                        // The finally removes the id once the add call returns or throws, so a
                        // failure can't leave the thread's updates suppressed.
                        try
                        {
                            provider.AddCommentFromRepositoryAsync(threadId, notification.Data.CommentId);
                        }
                        finally
                        {
                            // The set is also read and written from the notification thread,
                            // so every access takes its lock.
                            lock (this.skipUpdateThreadIDs)
                            {
                                this.skipUpdateThreadIDs.Remove(threadId);
                            }
                        }
                    });
                    break;
                case CommentNotification.CommentChangedAction:
                    // Changed comments are fetched again on the thread pool, while deleted ones
                    // below are removed synchronously using the ids in the message.
                    Task.Run(() => provider.UpdateCommentFromRepositoryAsync(notification.Data.ThreadId, notification.Data.CommentId));
                    break;
                case CommentNotification.CommentDeletedAction:
                    provider.OnDeleteComment(notification.Data.ThreadId, notification.Data.CommentId);
                    break;
            }
        }


        /// <summary>
        /// Requires an empty first line, as trimmed below, and both CommentAUTHOR and CommentDATE
        /// after the first character, ignoring case. For example, a message that starts with the
        /// newline has it at index 0; Math.Max(-1, 0) gives 0, so the first line is empty. A
        /// message with no newline keeps firstLine empty, so single-line JSON containing both keys
        /// also qualifies.
        /// </summary>
        private bool IsCommentNotification(string message)
        {
            if (string.IsNullOrEmpty(message))
            {
                return false;
            }

            string firstLine = string.Empty;
            // On Windows Environment.NewLine is carriage return plus line feed, so a message using
            // bare line feeds counts as having no newline.
            int indexOfEnvLine = message.IndexOf(Environment.NewLine, StringComparison.OrdinalIgnoreCase);
            if (indexOfEnvLine > -1)
            {
                // Cuts one character short of the newline, so a first line of one character, such
                // as the "{" of indented JSON, also counts as empty; a leading newline gives an
                // empty first line.
                firstLine = message.Substring(0, Math.Max(indexOfEnvLine - 1, 0));
            }

            return string.Empty.Equals(firstLine) && message.IndexOf("CommentAUTHOR", StringComparison.OrdinalIgnoreCase) > 0 && message.IndexOf("CommentDATE", StringComparison.OrdinalIgnoreCase) > 0;
        }

        private bool IsLwTaskDashboardNotification(string message)
        {
            if (string.IsNullOrEmpty(message))
            {
                return false;
            }

            try
            {
                // JObject.Parse throws JsonReaderException, a kind of JsonException, for malformed
                // text or a root that isn't an object; the catch turns that into false.
                var jsonObject = JObject.Parse(message);
                // The key match ignores case, and Enum.TryParse accepts a member name or any
                // numeric string. The parsed value only serves as a test and is discarded.
                if (jsonObject.TryGetValue(nameof(LwTaskDashboardNotificationEvent.EntityType), StringComparison.OrdinalIgnoreCase, out JToken val)
                    && System.Enum.TryParse(val.ToString(), out LwTaskEntityType type))
                {
                    return true;
                }
            }
            catch (JsonException)
            {
                return false;
            }

            return false;
        }
    }
}
