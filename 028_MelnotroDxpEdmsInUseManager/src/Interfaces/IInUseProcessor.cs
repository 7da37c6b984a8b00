/*
 * Defines the disposable in-use processor contract. Callers can read local and remote states of
 * documents or projects as pairs, update local project states, close projects, handle server push
 * messages and load stored states. Changes are reported through events that carry the project GUID
 * and, for document events, the document's relative path.
 */
using System;
using System.Collections.Generic;
using Melnotro.Sdk.DxpAppServer.Contracts.InUseService;
using Melnotro.Dxp.Edms.InUseManager.Model;

namespace Melnotro.Dxp.Edms.InUseManager.Interfaces
{
    public interface IInUseProcessor : IDisposable
    {
        Tuple<LocalDocumentState, RemoteDocumentState> GetLocalAndRemoteDocumentState(string projectGuid, string documentRelativePath);
        /// <summary>
        /// Takes a full document path instead of a project GUID and relative path.
        /// </summary>
        Tuple<LocalDocumentState, RemoteDocumentState> GetLocalAndRemoteDocumentState(string projectDocumentFullPath);
        Tuple<LocalProjectState, RemoteProjectState> GetLocalAndRemoteProjectStates(string projectGuid);
        List<LocalProjectState> GetLocalProjectStates();

        void UpdateLocalProjectStates(IEnumerable<LocalProjectState> localProjectStates);

        void CloseProjects(IEnumerable<string> closedProjectGuids, bool runSynchronously = false);

        event EventHandler<DocumentEventArgs> DocumentUsersChanged;
        event EventHandler<DocumentEventArgs> ConflictEditorAppeared;
        event EventHandler<ProjectEventArgs> ProjectVcsRevisionChanged;

        event EventHandler<ProjectEventArgs> LocalProjectAdded;
        event EventHandler<ProjectEventArgs> LocalProjectRemoved;

        void HandleProjectPushNotification(ProjectWsMessage projectWsMessage);

        void LoadStates();
    }

    public class ProjectEventArgs : EventArgs
    {
        public ProjectEventArgs(string projectGuid)
        {
            ProjectGuid = projectGuid;
        }

        public string ProjectGuid { get; }
    }

    /// <summary>
    /// Derives from ProjectEventArgs, so every document event also carries the project GUID that
    /// the base constructor stores.
    /// </summary>
    public class DocumentEventArgs : ProjectEventArgs
    {
        public DocumentEventArgs(string projectGuid, string documentRelativePath) : base(projectGuid)
        {
            DocumentRelativePath = documentRelativePath;
        }

        public string DocumentRelativePath { get; }
    }
}
