using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Melnotro.Dxp.Edms.InUseManager.Model
{
    /// <summary>
    /// A document of a project on the server, its version and who uses it.
    /// </summary>
    public class RemoteDocumentState : ICloneable
    {
        public string RelativePath { get; set; }
        public long? Version { get; set; }
        public List<RemoteUsageInfo> Usages { get; set; } = new List<RemoteUsageInfo>();

        public object Clone()
        {
            var clone = (RemoteDocumentState)MemberwiseClone();
            clone.Usages = Usages.Select(u => (RemoteUsageInfo)u.Clone()).ToList();
            return clone;
        }

        public override string ToString() => $"{RelativePath} (v{Version})";

        /// <summary>
        /// One line a usage, indented; null when nobody uses the document.
        /// </summary>
        public string ToUsersDetailsString(int indent)
        {
            if (Usages.Count == 0)
            {
                return null;
            }
            var sb = new StringBuilder();
            foreach (var usage in Usages)
            {
                sb.AppendLine(new string(' ', indent) + usage);
            }
            return sb.ToString();
        }
    }
}
