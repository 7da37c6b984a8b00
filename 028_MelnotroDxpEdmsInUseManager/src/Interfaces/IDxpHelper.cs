/*
 * Declares internal operations that map documents and project files to local project states and
 * managed project GUIDs. It can also refresh a project's version control status, revert a
 * document's changes, update the focused project from the server and give the latest known
 * revision.
 */
using Melnotro.Dxp.Edms.InUseManager.Model;
using System.Collections.Generic;

namespace Melnotro.Dxp.Edms.InUseManager.Interfaces
{
    internal interface IDxpHelper
    {
        LocalProjectState GetProjectStateByDocument(string documentFileName);
        LocalProjectState GetProjectStateByProjectFile(string projectFileName, bool projectDocumentChanged = false);
        LocalProjectState[] GetOpenedProjectStates();
        LocalProjectState[] GetProjectStates(IEnumerable<string> projectGuids);
        void RefreshProjectVcsStatus(string projectGuid);
        /// <summary>
        /// silentMode defaults to false; the revert command of the being-edited popup passes true.
        /// </summary>
        void RevertChangesInDocument(string documentFullPath, bool silentMode = false);
        void UpdateFocusedProjectFromServer();
        string GetLatestKnownVcsRevision(string projectGuid);
        string GetManagedProjectGuidByProjectFileName(string projectFileName);
        string GetManagedProjectGuidByDocumentFileName(string documentFileName);
    }
}
