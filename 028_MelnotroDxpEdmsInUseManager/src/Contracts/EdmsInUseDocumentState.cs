using System.Collections.Generic;
using Rt_EDMS;

namespace Melnotro.Dxp.Edms.InUseManager.Contracts
{
    /// <summary>
    /// A document's other users and whether the current user's edit conflicts with theirs, as
    /// handed to the host. The one-argument form is the empty state that clears the marks.
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(true)]
    public class EdmsInUseDocumentState : IEDMS_InUseDocumentState, IEDMS_InUseUserStateList
    {
        private readonly string documentFullPath;
        private readonly List<EdmsInUseUserState> users;
        private readonly bool isEditingConflict;

        public EdmsInUseDocumentState(string documentFullPath, List<EdmsInUseUserState> users = null, bool isEditingConflict = false)
        {
            this.documentFullPath = documentFullPath;
            this.users = users ?? new List<EdmsInUseUserState>();
            this.isEditingConflict = isEditingConflict;
        }

        public string GetDocumentFullPath() => documentFullPath;

        public bool GetIsEditingConflict() => isEditingConflict;

        public IEDMS_InUseUserStateList GetUserStates() => this;

        public IEnumerable<IEDMS_InUseUserState> GetEnumerable() => users;
    }
}
