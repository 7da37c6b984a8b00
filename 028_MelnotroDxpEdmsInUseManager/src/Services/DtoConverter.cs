/*
 * Converts between the local and remote in-use project state models and the service DTOs.
 * LocalProjectStateChangesToDto compares two snapshots of a local project and produces a
 * ProjectUsage with lists of edited, viewed, observed and closed document paths, plus a readable
 * text of the changes; AddDocument places one document into one of those lists based on its
 * action. CreateUpdateProjectStateRequest builds a request with the latest known remote versions,
 * and DtoToRemoteProjectStates maps service responses to RemoteProjectState objects. The methods
 * are static and share no state, and local documents are reported by OriginalRelativePath.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Melnotro.Dxp.Edms.InUseManager.Model;
using Melnotro.Sdk.DxpAppServer.Contracts.InUseService;

namespace Melnotro.Dxp.Edms.InUseManager.Services
{
    public static class DtoConverter
    {
        /// <summary>
        /// Handles three cases: a null initialState means the project was just opened and every
        /// document is reported; a null newState means it was closed; otherwise the two snapshots
        /// are compared. If both are null, reading newState.ProjectGuid for the Guid throws.
        /// </summary>
        public static ProjectUsage LocalProjectStateChangesToDto(LocalProjectState initialState,
            LocalProjectState newState, out string details)
        {
            ProjectUsage dto = new ProjectUsage
            {
                Guid = initialState?.ProjectGuid ?? newState.ProjectGuid,
                EditedDocuments = new List<string>(),
                ViewedDocuments = new List<string>(),
                ObservedDocuments = new List<string>(),
                ClosedDocuments = new List<string>()
            };
            details = string.Empty;
            if (initialState == null)
            {
                details = newState.ToDetailedString();
                // AddDocument skips Undefined documents, so they appear in details but not in any
                // list.
                newState.DocumentStates.ForEach(d => AddDocument(dto, d));
                return dto;
            }
            if (newState == null)
            {
                StringBuilder detailsSb = new StringBuilder();
                detailsSb.AppendLine($"Locally closed {initialState}");
                List<LocalDocumentState> editedDocuments = new List<LocalDocumentState>();
                List<LocalDocumentState> closedDocuments = new List<LocalDocumentState>();
                foreach (var docState in initialState.DocumentStates)
                {
                   // When the path is unchanged the suffix is null, which the interpolation
                   // renders as empty text, leaving only a trailing space.
                   var suffix = (docState.OriginalRelativePath == docState.RelativePath) ? null : $" (old path: '{docState.OriginalRelativePath}')";
                    // An Edit document without VcsModified counts as closed, while one with
                    // VcsModified stays in EditedDocuments. Observe documents match neither
                    // branch, so they are left out of both lists and out of details.
                    if (docState.UserAction == LocalDocumentAction.Undefined
                        || docState.UserAction == LocalDocumentAction.View
                        || docState.UserAction == LocalDocumentAction.EditReadOnly
                        || (docState.UserAction == LocalDocumentAction.Edit && !docState.VcsModified))
                    {
                        closedDocuments.Add(docState);
                        detailsSb.AppendLine($"    {docState.RelativePath}: [{docState.UserAction} -> Close] {suffix}");
                    }
                    else if (docState.UserAction == LocalDocumentAction.Edit)
                    {                        
                        editedDocuments.Add(docState);
                        detailsSb.AppendLine($"    {docState.RelativePath}: [{docState.UserAction}] {suffix}");
                    }
                }
                details = detailsSb.ToString();
                // Both lists replace the empty ones set in the initializer, so ViewedDocuments and
                // ObservedDocuments stay empty when a project closes.
                dto.EditedDocuments = editedDocuments.Select(s => s.OriginalRelativePath).ToList();
                dto.ClosedDocuments = closedDocuments.Select(s => s.OriginalRelativePath).ToList();
                return dto;
            }
            bool changesFound = false;
            StringBuilder sb = new StringBuilder();
            // The "(ReadOnly)" tag is shown only when the project is read-only in both states; a
            // change between modes is written on its own line below.
            bool wasReadOnly = (initialState.IsReadOnly == newState.IsReadOnly) && initialState.IsReadOnly;
            sb.AppendLine($"Locally changed {initialState.ProjectName} [{initialState.ProjectGuid}]" + (wasReadOnly ? " (ReadOnly)" : string.Empty));
            if (initialState.IsReadOnly != newState.IsReadOnly)
            {
                changesFound = true;
                sb.AppendLine($"    {IsReadOnlyToString(initialState.IsReadOnly)} -> {IsReadOnlyToString(newState.IsReadOnly)}");
            }
            // ToDictionary throws if two documents share an OriginalRelativePath.
            Dictionary<string, LocalDocumentAction> initialDocuments = initialState.DocumentStates.ToDictionary(s => s.OriginalRelativePath, state => state.UserAction);
            foreach (LocalDocumentState newDocument in newState.DocumentStates)
            {
                // Only changed or new documents reach the DTO. Example: initial {a: View}, new {a:
                // Edit, b: View, c: Observe}, where c was also Observe before: a goes to
                // EditedDocuments, b to ViewedDocuments, and c is not reported.
                if (initialDocuments.TryGetValue(newDocument.OriginalRelativePath, out LocalDocumentAction initialDocumentAction))
                {
                    if (initialDocumentAction != newDocument.UserAction)
                    {
                        changesFound = true;
                        var suffix = (newDocument.OriginalRelativePath == newDocument.RelativePath) ? null : $"(old path: '{newDocument.OriginalRelativePath}')";
                        sb.AppendLine($"    {newDocument.RelativePath}: [{initialDocumentAction} -> {newDocument.UserAction}] {suffix}");
                        AddDocument(dto, newDocument);
                    }
                }
                else
                {
                    changesFound = true;
                    AddDocument(dto, newDocument);
                    sb.AppendLine($"    {newDocument}");
                }
            }

            // The lookup is used below to find documents that are in the initial state but missing
            // from the new one.
            Dictionary<string, LocalDocumentAction> newDocuments = newState.DocumentStates.ToDictionary(s => s.OriginalRelativePath, state => state.UserAction);
            // A local function that is callable from the earlier read-only line even though it is
            // declared here.
            string IsReadOnlyToString(bool isReadOnly)
            {
                return isReadOnly ? "ReadOnly" : "ReadWrite";
            }

            foreach (string initialDocument in initialDocuments.Keys)
            {
                if (!newDocuments.ContainsKey(initialDocument))
                {
                    changesFound = true;
                    // A removed document is reported as closed whatever its earlier action was,
                    // including Undefined.
                    dto.ClosedDocuments.Add(initialDocument);
                    sb.AppendLine($"    {initialDocument} [{initialDocuments[initialDocument]} -> Closed]");
                }
            }
            // details is empty when nothing differs, even though the header line was already
            // built.
            details = changesFound ? sb.ToString() : string.Empty;
            return dto;
        }
        /// <summary>
        /// remoteProjectState may be null, and then every LatestKnownVersion in the request is
        /// null.
        /// </summary>
        public static ProjectStateRequest CreateUpdateProjectStateRequest(RemoteProjectState remoteProjectState, LocalProjectState localProjectState)
        {
            ProjectStateRequest dto = new ProjectStateRequest
            {
                Guid = localProjectState.ProjectGuid,
                LatestKnownVersion = remoteProjectState?.Version,
                Documents = new List<DocumentStateRequest>()
            };
            foreach (var docState in localProjectState.DocumentStates)
            {
                // Matches a remote document's RelativePath against the local OriginalRelativePath
                // and takes the first match. Without a match the document's version is sent as
                // null.
                var remoteDocumentState = remoteProjectState?.DocumentStates.FirstOrDefault(d => d.RelativePath == docState.OriginalRelativePath);
                dto.Documents.Add(new DocumentStateRequest
                {
                    RelativePath = docState.OriginalRelativePath,
                    LatestKnownVersion = remoteDocumentState?.Version
                });
            }
            return dto;
        }

        internal static void AddDocument(ProjectUsage projectUsage, LocalDocumentState documentState)
        {
            // EditReadOnly counts as a view. Undefined, and any action not listed, adds nothing.
            switch (documentState.UserAction)
            {
                case LocalDocumentAction.Undefined:
                    // Do nothing
                    break;
                case LocalDocumentAction.Edit:
                    projectUsage.EditedDocuments.Add(documentState.OriginalRelativePath);
                    break;
                case LocalDocumentAction.View:
                case LocalDocumentAction.EditReadOnly:
                    projectUsage.ViewedDocuments.Add(documentState.OriginalRelativePath);
                    break;
                case LocalDocumentAction.Observe:
                    projectUsage.ObservedDocuments.Add(documentState.OriginalRelativePath);
                    break;
            }
        }

        /// <summary>
        /// getProjectName is called once for each project.
        /// </summary>
        public static List<RemoteProjectState> DtoToRemoteProjectStates(List<ProjectState> projectStateDtos, System.Func<string, string> getProjectName)
        {
            var remoteProjectStates = new List<RemoteProjectState>();
            foreach (ProjectState projectState in projectStateDtos)
            {
                if (string.IsNullOrEmpty(projectState.Guid))
                {
                    // A missing guid on any project throws and ends the whole conversion, so no
                    // partial list is returned.
                    throw new System.Exception("Project guid is not set.");
                }
                var remoteProjectState = new RemoteProjectState
                {
                    ProjectGuid = projectState.Guid,
                    ProjectName = getProjectName(projectState.Guid),
                    VcsRevision = projectState.VcsRevision,
                    VcsRevisionDateTime = projectState.VcsRevisionDateTime,
                    Version = projectState.Version,
                    VersionDateTime = projectState.VersionDateTime
                };

                // Documents that are null add no document states to the project.
                if (projectState.Documents != null)
                {
                    foreach (ProjectDocumentState documentState in projectState.Documents)
                    {
                        // A null Usages becomes an empty list. Action is cast to RemoteUserAction
                        // by its numeric value, and LastUpdatedAt is converted to local time.
                        remoteProjectState.DocumentStates.Add(new RemoteDocumentState
                        {
                            Version = documentState.Version,
                            RelativePath = documentState.RelativePath,
                            Usages = documentState.Usages?.Select(dto => new RemoteUsageInfo
                                {
                                    Action = (RemoteUserAction)dto.Action,
                                    UserGuid = dto.UserGuid,
                                    LastUpdatedAt = dto.LastUpdatedAt?.ToLocalTime()
                                })
                                .ToList() ?? new List<RemoteUsageInfo>()
                        });
                    }
                }
                remoteProjectStates.Add(remoteProjectState);
            }
            return remoteProjectStates;
        }
    }
}
