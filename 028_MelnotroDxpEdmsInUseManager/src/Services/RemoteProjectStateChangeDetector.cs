/*
 * Merges a remote project-state update into a known state and reports what changed, per document
 * and per user. The initial state is cloned and only the clone is changed, so the caller's object
 * stays as it was. A new state, a change report and a readable details text come back together.
 * Document merging runs only when the project Version differs, and only documents whose own
 * Version differs get their usage lists reconciled by user guid.
 */
namespace Melnotro.Dxp.Edms.InUseManager.Services
{
    using Melnotro.Dxp.Edms.InUseManager.Model;
    using System;
    using System.Linq;
    using System.Text;

    public class RemoteProjectStateChangeDetector
    {

        public static Tuple<RemoteProjectState, RemoteProjectStateChangeReport> DetectAndApplyChanges(
            RemoteProjectState initialState, RemoteProjectState updates, string currentUserGuid, out string details)
        {
            // details stays null in the both-null case and whenever an exception is thrown.
            details = null;

            // With both states null there is nothing to compare, so a pair of nulls is returned.
            if (initialState == null && updates == null)
            {
                return new Tuple<RemoteProjectState, RemoteProjectStateChangeReport>(null, null);
            }

            // A missing update while an initial state exists is rejected with
            // NotSupportedException.
            if (updates == null)
            {
                throw new NotSupportedException();
            }

            // With no previous state, the update is adopted as is, without cloning, and every one
            // of its documents is reported as UsersChanged.
            if (initialState == null)
            {
                // Note: projects can't be deleted
                var report = new RemoteProjectStateChangeReport {ProjectGuid = updates.ProjectGuid};
                foreach (var state in updates.DocumentStates)
                {
                    var reportEx = new RemoteDocumentStateChangeReport
                    {
                        RelativePath = state.RelativePath
                    };
                    reportEx.ChangeTypes |= ChangeType.UsersChanged;
                    report.DocumentReports.Add(reportEx);
                }
                details = updates.ToDetailedString();
                return new Tuple<RemoteProjectState, RemoteProjectStateChangeReport>(updates, report);
            }

            if (initialState.ProjectGuid != updates.ProjectGuid)
            {
                throw new ArgumentException("Wrong project guid.", nameof(updates));
            }

            var message = new StringBuilder();
            message.AppendLine($"Remotely changed {initialState}:");

            // If the Versions are equal, nothing is merged and the clone is returned with a report
            // that has no entries.
            var projectState = (RemoteProjectState)initialState.Clone();
            var projectReport = new RemoteProjectStateChangeReport { ProjectGuid = projectState.ProjectGuid };
            if (updates.Version != projectState.Version)
            {
                message.AppendLine("    (*) Version " +
                    projectState.VersionInfoToString() + " -> " + updates.VersionInfoToString());
                projectState.Version = updates.Version;
                projectState.VersionDateTime = updates.VersionDateTime;

                if (projectState.VcsRevision != updates.VcsRevision)
                {
                    message.AppendLine("    (*) VcsRevision " +
                        projectState.VcsInfoToString() + " -> " + updates.VcsInfoToString());
                    projectState.VcsRevision = updates.VcsRevision;
                    projectState.VcsRevisionDateTime = updates.VcsRevisionDateTime;
                    projectReport.ChangeTypes |= ChangeType.ProjectVcsRevisionChanged;
                }

                // Documents present only in the initial state are kept, so updates never remove
                // documents. ToDictionary throws if two initial documents share a RelativePath.
                if (updates.DocumentStates?.Count > 0)
                {
                    var paths = projectState.DocumentStates.ToDictionary(ds => ds.RelativePath);
                    foreach (var documentState in updates.DocumentStates)
                    {
                        var reportEx = new RemoteDocumentStateChangeReport
                        {
                            RelativePath = documentState.RelativePath
                        };
                        // An unknown path is cloned into the state and reported as UsersChanged.
                        if (!paths.TryGetValue(documentState.RelativePath, out RemoteDocumentState documentStateEx))
                        {
                            projectState.DocumentStates.Add((RemoteDocumentState)documentState.Clone());
                            reportEx.ChangeTypes |= ChangeType.UsersChanged;
                            projectReport.DocumentReports.Add(reportEx);
                            message.AppendLine($"    (+) {documentState}");
                            message.Append(documentState.ToUsersDetailsString(8) ?? "");
                        }
                        else if (documentState.Version != documentStateEx.Version)
                        {
                            documentStateEx.Version = documentState.Version;

                            message.AppendLine("    (*) " + documentState.RelativePath + ":");
                            // hadEdit records whether the current user held an Edit usage before
                            // this merge; ConflictEditorAppeared is raised only in that case.
                            var hadEdit = documentStateEx.Usages.FirstOrDefault(e => e.UserGuid == currentUserGuid &&
                                e.Action == RemoteUserAction.Edit) != null;
                            // Snapshot of the old usages by user guid; each matched user is
                            // removed from it, so what remains afterwards are users absent from
                            // the update. A duplicate UserGuid in the old list makes ToDictionary
                            // throw.
                            var oldUsages = documentStateEx.Usages.ToDictionary(u => u.UserGuid);
                            foreach (var newUsage in documentState.Usages)
                            {
                                var oldIndex = documentStateEx.Usages.FindIndex(u => u.UserGuid == newUsage.UserGuid);
                                var oldUsage = oldIndex >= 0 ? documentStateEx.Usages[oldIndex] : null;
                                if (oldUsage == null)
                                {
                                    documentStateEx.Usages.Add((RemoteUsageInfo) newUsage.Clone());
                                    reportEx.ChangeTypes |= ChangeType.UsersChanged;
                                    if (hadEdit && newUsage.Action == RemoteUserAction.Edit)
                                    {
                                        reportEx.ChangeTypes |= ChangeType.ConflictEditorAppeared;
                                    }
                                    message.AppendLine($"            (+) {newUsage}");
                                }
                                else
                                {
                                    // A changed usage is replaced at the same index, which keeps
                                    // list order. Example: the current user holds Edit and user B
                                    // switches from another action to Edit, giving UsersChanged
                                    // plus ConflictEditorAppeared.
                                    if (!oldUsage.Equals(newUsage))
                                    {
                                        reportEx.ChangeTypes |= ChangeType.UsersChanged;
                                        documentStateEx.Usages.RemoveAt(oldIndex);
                                        documentStateEx.Usages.Insert(oldIndex, (RemoteUsageInfo) newUsage.Clone());

                                        if (oldUsage.Action != newUsage.Action && hadEdit && newUsage.Action == RemoteUserAction.Edit)
                                        {
                                            reportEx.ChangeTypes |= ChangeType.ConflictEditorAppeared;
                                        }
                                        message.AppendLine($"            (*) {newUsage.UserGuid} [{oldUsage.Action}] -> [{newUsage.Action}]");
                                    }
                                    oldUsages.Remove(oldUsage.UserGuid);
                                }
                            }

                            if(oldUsages.Count > 0)
                            {
                                reportEx.ChangeTypes |= ChangeType.UsersChanged;
                                foreach(var remainingUsage in oldUsages.Values)
                                {
                                    documentStateEx.Usages.Remove(remainingUsage);
                                    message.AppendLine($"            (-) {remainingUsage}");
                                }
                            }

                            // A document whose Version changed but whose usages match exactly is
                            // still updated, yet gets no report entry.
                            if (reportEx.ChangeTypes != 0)
                            {
                                projectReport.DocumentReports.Add(reportEx);
                            }
                        }
                    }
                }
            }

            // The collected text is returned only when the report has changes; otherwise details
            // is empty, even though version lines were appended.
            details = projectReport.HasChanges ? message.ToString() : string.Empty;
            return new Tuple<RemoteProjectState, RemoteProjectStateChangeReport>(projectState, projectReport);
        }
    }
}
