/*
 * Keeps one lazily built per-project comment service for each managed project GUID and tracks
 * which project is current. The constructor subscribes to the app service's server, portal and
 * notification connection events, and wires a NotificationHandler, built with this instance, into
 * server notifications. Lookups by project create providers on demand, while lookups by GUID only
 * return ones already cached. Connection losses reset created providers, and a notification
 * reconnect after a loss invalidates them.
 */
using Melnotro.Comments.Contracts;
using Melnotro.Comments.Contracts.DataProvider;
using Melnotro.Comments.Contracts.Events;
using Melnotro.Comments.Contracts.Services;
using Melnotro.Comments.DataProvider.Notifications;
using Autofac;
using System;
using System.Collections.Concurrent;
using System.Linq;

namespace Melnotro.Comments.DataProvider
{
    internal class CommentServiceInternal : ICommentServiceInternal
    {
        private readonly IComponentContext componentContext;
        private readonly NotificationHandler notificationHandler;
        /// <summary>
        /// Keyed by ManagedProjectGUID; the Lazy wrapper means a project's service is only resolved
        /// when Value is first read.
        /// </summary>
        private readonly ConcurrentDictionary<string, Lazy<IProjectCommentServiceInternal>> providers;
        /// <summary>
        /// Set when the notification connection drops, so that the next reconnect can trigger
        /// invalidation.
        /// </summary>
        private bool isNotificationServiceConnectionLost;
        private IProjectInfo currentProject;

        public event EventHandler<CurrentProjectChangedArgs> CurrentProjectChanged;

        public CommentServiceInternal(IComponentContext componentContext, ICommentAppService commentAppService)
        {
            this.componentContext = componentContext;
            providers = new ConcurrentDictionary<string, Lazy<IProjectCommentServiceInternal>>();
            commentAppService.ServerConnectionChanged += ServerConnectionChangeHandler;
            commentAppService.PortalConnectionChanged += PortalConnectionChangeHandler;
            commentAppService.NotificationServiceConnectionChanged += NotificationServiceConnectionChangedHandler;
            notificationHandler = componentContext.Resolve<NotificationHandler>(new PositionalParameter(0, this));
            commentAppService.RegisterNotificationHandlerForServer(notificationHandler.HandleNotification);
        }

        private void PortalConnectionChangeHandler(object sender, ConnectionChangedArgs args)
        {
            if (!args.IsConnected)
            {
                // Losing the portal resets every created provider, including offline and
                // shared-with-me projects.
                ResetProjectCommentService(true, true);
            }
        }

        private void ServerConnectionChangeHandler(object sender, ConnectionChangedArgs args)
        {
            if (!args.IsConnected)
            {
                // Losing the server passes false for both flags, so offline and shared-with-me
                // projects keep their state.
                ResetProjectCommentService(false, false);
            }
        }

        private void NotificationServiceConnectionChangedHandler(object sender, ConnectionChangedArgs args)
        {
            if (args.IsConnected)
            {
                // Only a reconnect that follows a recorded loss invalidates; a first connect does
                // nothing.
                if (isNotificationServiceConnectionLost)
                {
                    isNotificationServiceConnectionLost = false;
                    InvalidateProjectCommentService();
                }
            }
            else
            {
                isNotificationServiceConnectionLost = true;
            }
        }

        public void DestroyProvider(IProjectInfo project)
        {
            if (providers.TryRemove(project.ManagedProjectGUID, out var removedProvider))
            {
                // Reading Value builds the service if it had not been created yet, so the channel
                // unsubscribe runs in either case.
                removedProvider.Value.LwTasksService.UnsibscribeFromProjectChannel();
            }

            if (string.Equals(project.ManagedProjectGUID, CurrentProject?.ManagedProjectGUID))
            {
                CurrentProject = null;
            }
        }

        public IProjectInfo CurrentProject
        {
            get => currentProject;
            set
            {
                // Static object.Equals handles null on either side; the event fires only when the
                // project actually changes, carrying the old and new values.
                if (!Equals(currentProject, value))
                {
                    var old = currentProject;
                    currentProject = value;
                    RaiseCurrentProjectChanged(new CurrentProjectChangedArgs(old, currentProject));
                }
            }
        }

        public IProjectCommentServiceInternal GetProvider(IProjectInfo project)
        {
            if (string.IsNullOrEmpty(project?.ManagedProjectGUID))
            {
                return null;
            }

            // DoGetProvider runs on every call, but GetOrAdd keeps only the first Lazy stored for
            // a GUID and the discarded ones never have Value read, so one service is built per
            // project.
            return providers.GetOrAdd(project.ManagedProjectGUID, DoGetProvider(project)).Value;
        }

        public IProjectCommentServiceInternal GetProvider(string projectGuid)
        {
            if (string.IsNullOrEmpty(projectGuid))
            {
                return null;
            }
            return providers.TryGetValue(projectGuid, out var svc) ? svc.Value : null;
        }


        public IProjectCommentServiceInternal GetLoadedProjectCommentService(string managedProjectId)
        {
            if (string.IsNullOrEmpty(managedProjectId))
            {
                return null;
            }

            // Returns a service only when it is cached and IsLoaded; reading Value here also
            // builds it if it was not created yet.
            return providers.TryGetValue(managedProjectId, out var value) && value.Value.IsLoaded ? value.Value : null;
        }

        private Lazy<IProjectCommentServiceInternal> DoGetProvider(IProjectInfo project)
        {
            // The settings are resolved now, when the Lazy is made; the project service itself is
            // resolved with named project and settings parameters on first Value access.
            var projSettings = componentContext.Resolve<IProjectSettings>();
            return new Lazy<IProjectCommentServiceInternal>(() =>
                componentContext.Resolve<IProjectCommentServiceInternal>(
                    new NamedParameter("project", project), new NamedParameter("settings", projSettings)));
        }

        private void RaiseCurrentProjectChanged(CurrentProjectChangedArgs arg)
        {
            CurrentProjectChanged?.Invoke(this, arg);
        }
        
        private void ResetProjectCommentService(bool resetSharedWithMe, bool resetOffline)
        {
            // Operator precedence reads this as: created, and (not offline or resetOffline), and
            // (not shared-with-me or resetSharedWithMe); for example, with both flags false an
            // offline project is skipped.
            bool shouldReset(Lazy<IProjectCommentServiceInternal> provider) =>
                (provider.IsValueCreated && !provider.Value.ProjectInfo.IsOffline | resetOffline &&
                 !provider.Value.ProjectInfo.IsSharedWithMe | resetSharedWithMe);
            foreach (var provider in providers.Values.Where(shouldReset))
            {
                provider.Value.Reset();
            }
        }

        private void InvalidateProjectCommentService()
        {
            // Only providers whose service was already built are invalidated, so this never
            // creates new ones.
            foreach (var provider in providers.Values.Where(k => k.IsValueCreated))
            {
                provider.Value.Invalidate();
            }
        }
    }
}
