/*
 * The server's view of a project: its version, VCS revision and document states. It is cloneable
 * so that a copy can be changed independently.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Melnotro.Dxp.Edms.InUseManager.Model
{
    /// <summary>
    /// A project on the server: its version, VCS revision and document states.
    /// </summary>
    public class RemoteProjectState : ICloneable
    {
        public string ProjectGuid { get; set; }
        public string ProjectName { get; set; }
        public long? Version { get; set; }
        public DateTime? VersionDateTime { get; set; }
        public string VcsRevision { get; set; }
        public DateTime? VcsRevisionDateTime { get; set; }
        public List<RemoteDocumentState> DocumentStates { get; set; } = new List<RemoteDocumentState>();

        public object Clone()
        {
            // MemberwiseClone copies the scalar fields, but would share the document list.
            var clone = (RemoteProjectState)MemberwiseClone();
            // The list is replaced with clones of each document state, so editing the copy's
            // documents leaves the original untouched.
            clone.DocumentStates = DocumentStates.Select(d => (RemoteDocumentState)d.Clone()).ToList();
            return clone;
        }

        /// <summary>
        /// A missing value prints as empty: Version 5 with no date gives "5 ()".
        /// </summary>
        public string VersionInfoToString() => $"{Version} ({VersionDateTime})";

        public string VcsInfoToString() => $"{VcsRevision} ({VcsRevisionDateTime})";

        public override string ToString() => $"{ProjectName} [{ProjectGuid}]";

        public string ToDetailedString()
        {
            var sb = new StringBuilder();
            sb.AppendLine($"Remotely opened {this} version {VersionInfoToString()}, VCS revision {VcsInfoToString()}");
            foreach (var documentState in DocumentStates)
            {
                sb.AppendLine($"    {documentState}");
                // The user details can be null, and a null is appended as nothing.
                sb.Append(documentState.ToUsersDetailsString(8) ?? string.Empty);
            }
            return sb.ToString();
        }
    }
}
