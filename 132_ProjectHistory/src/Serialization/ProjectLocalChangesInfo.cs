using System.Collections.Generic;

namespace ProjectHistory.Serialization
{
    /// <summary>
    /// The project's local changes as the history page asks for them (GetLocalChangesData).
    /// </summary>
    public class ProjectLocalChangesInfo
    {
        public string Type { get; set; }
        public string CreatedAt { get; set; }
        public string CreatedByDisplayName { get; set; }
        public string CreatedByGuid { get; set; }
        public string CreatedByName { get; set; }
        public List<AffectedProjectFileInfo> AffectedFiles { get; set; }
    }
}
