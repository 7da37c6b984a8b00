using System.Collections.Generic;
using System.Linq;

namespace Melnotro.Dxp.Edms.InUseManager.Model
{
    /// <summary>
    /// What changed on a project and its documents in a server update.
    /// </summary>
    public class RemoteProjectStateChangeReport
    {
        public string ProjectGuid { get; set; }
        public ChangeType ChangeTypes { get; set; }
        public List<RemoteDocumentStateChangeReport> DocumentReports { get; } = new List<RemoteDocumentStateChangeReport>();

        public bool HasChanges => ChangeTypes != ChangeType.None || DocumentReports.Any(r => r.ChangeTypes != ChangeType.None);
    }
}
