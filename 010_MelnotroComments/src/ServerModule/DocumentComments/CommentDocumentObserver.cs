/*
 * Tracks comment state for each open document and subscribes once per project to that project's
 * comment provider. Subscriptions are keyed by managed project GUID, ignoring case. The two events
 * re-raise the providers' thread and filter events with the provider as sender, so handlers can
 * tell projects apart. Unregistering a project removes its documents and its subscription.
 * Unregistering a single document leaves the subscription in place.
 */
namespace Melnotro.Comments.ServerModule.DocumentComments
{
    using Melnotro.Comments.Contracts;
    using Melnotro.Comments.Contracts.DataProvider;
    using Melnotro.Comments.Contracts.Events;
    using Melnotro.Comments.Contracts.Model;
    using Melnotro.Comments.Helpers;
    using System;
    using System.Collections.Generic;
    using System.Linq;

    /// <summary>
    /// Keeps the comment states of open documents and listens to the provider of each of their
    /// projects, passing its thread and filter changes on with the provider as sender.
    /// </summary>
    class CommentDocumentObserver
    {
        private readonly ICommentServiceInternal commentService;
        private readonly List<CommentedDocumentStates> documents = new List<CommentedDocumentStates>();
        private readonly Dictionary<string, IProjectCommentServiceInternal> providers =
            new Dictionary<string, IProjectCommentServiceInternal>(StringComparer.OrdinalIgnoreCase);

        public CommentDocumentObserver(ICommentServiceInternal commentService)
        {
            this.commentService = commentService;
        }

        public event EventHandler<NotifyThreadChangedEventArgs> ThreadChangedEvent;

        public event EventHandler<FilterChangedEventArgs> FilterChangedEvent;

        /// <summary>
        /// With create, a document seen for the first time gets Outdated, Unloaded states and its
        /// project's provider is listened to; without, such a document gives null.
        /// </summary>
        public CommentedDocumentStates GetDocumentStates(IDocumentInfo documentInfo, bool create)
        {
            // Linear search using the document info's Equals.
            var states = this.documents.FirstOrDefault(d => d.DocumentInfo.Equals(documentInfo));
            if (states == null && create)
            {
                states = new CommentedDocumentStates(documentInfo);
                this.documents.Add(states);
                // Subscribe does nothing for a project it already holds, so later documents of
                // that project add no extra handlers.
                this.Subscribe(documentInfo.Project);
            }

            return states;
        }

        public CommentedDocumentStates FindDocumentStates(IProjectInfo projectInfo, DocumentIdentity document)
        {
            // Matched with DocumentIdentity.IsTheSameAs among the project's documents; the first
            // match wins.
            return this.GetProjectDocumentsStates(projectInfo).FirstOrDefault(d => document.IsTheSameAs(d.DocumentInfo));
        }

        public IEnumerable<CommentedDocumentStates> GetProjectDocumentsStates(IProjectInfo projectInfo)
        {
            // Copied to an array, so callers can unregister documents while looping over the
            // result.
            return this.documents.Where(d => IsSameProject(d.DocumentInfo.Project, projectInfo)).ToArray();
        }

        public void UnregisterDocument(IDocumentInfo documentInfo)
        {
            // Removes every match. The project's provider stays subscribed even after its last
            // document is gone.
            this.documents.RemoveAll(d => d.DocumentInfo.Equals(documentInfo));
        }

        /// <summary>
        /// Drops the project's documents and stops listening to its provider.
        /// </summary>
        public void UnregisterProject(IProjectInfo projectInfo)
        {
            this.documents.RemoveAll(d => IsSameProject(d.DocumentInfo.Project, projectInfo));

            // A project without a managed GUID loses its documents but has no subscription to
            // drop.
            var projectGuid = projectInfo?.ManagedProjectGUID;
            if (projectGuid != null && this.providers.TryGetValue(projectGuid, out var provider))
            {
                // Handlers are detached before the entry is removed, so a later Subscribe for the
                // same project starts with no handlers attached.
                provider.ThreadChanged -= this.ProviderThreadChanged;
                provider.FilterChanged -= this.ProviderFilterChanged;
                this.providers.Remove(projectGuid);
            }
        }

        private void Subscribe(IProjectInfo projectInfo)
        {
            var projectGuid = projectInfo?.ManagedProjectGUID;
            // Projects without a GUID are never subscribed. An existing entry stops a second
            // subscription, which would raise every event twice.
            if (string.IsNullOrEmpty(projectGuid) || this.providers.ContainsKey(projectGuid))
            {
                return;
            }

            var provider = this.commentService.GetProvider(projectInfo);
            // No provider means no entry is added, so the next new document of this project tries
            // again.
            if (provider == null)
            {
                return;
            }

            provider.ThreadChanged += this.ProviderThreadChanged;
            provider.FilterChanged += this.ProviderFilterChanged;
            this.providers.Add(projectGuid, provider);
        }

        private void ProviderThreadChanged(object sender, NotifyThreadChangedEventArgs args)
        {
            // The provider, not this observer, remains the sender.
            this.ThreadChangedEvent?.Invoke(sender, args);
        }

        private void ProviderFilterChanged(object sender, FilterChangedEventArgs args)
        {
            this.FilterChangedEvent?.Invoke(sender, args);
        }

        private static bool IsSameProject(IProjectInfo project1, IProjectInfo project2)
        {
            return CommonHelper.SameText(project1?.ManagedProjectGUID, project2?.ManagedProjectGUID);
        }
    }
}
