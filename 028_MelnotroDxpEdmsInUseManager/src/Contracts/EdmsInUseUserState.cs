/*
 * A COM-visible view of another user's hold on a document: their email, full name, action and the
 * time of the last update.
 */
using System;
using Melnotro.Dxp.Edms.InUseManager.Model;
using Rt_EDMS;

namespace Melnotro.Dxp.Edms.InUseManager.Contracts
{
    /// <summary>
    /// Another user of a document, as handed to the host.
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(true)]
    public class EdmsInUseUserState : IEDMS_InUseUserState
    {
        private readonly RemoteUserInfo user;
        private readonly RemoteUserAction action;

        public EdmsInUseUserState(RemoteUserInfo user, RemoteUserAction action, DateTime? lastUpdatedAt)
        {
            this.user = user;
            this.action = action;
            LastUpdatedAt = lastUpdatedAt;
        }

        public DateTime? LastUpdatedAt { get; }

        public string GetEmail() => user.EMail;

        public string GetFullName() => user.FullName;

        /// <summary>
        /// The action enum is passed across COM as its underlying integer value.
        /// </summary>
        public int GetAction() => (int)action;
    }
}
