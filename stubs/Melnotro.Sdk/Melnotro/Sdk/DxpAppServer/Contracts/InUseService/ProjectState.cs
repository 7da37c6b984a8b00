// Stand-in for the host SDK's in-use service contract Melnotro.Sdk.DxpAppServer.Contracts.InUseService.ProjectState: a project's version, VCS revision and document states on the server.
using System;
using System.Collections.Generic;

namespace Melnotro.Sdk.DxpAppServer.Contracts.InUseService
{
    public class ProjectState
    {
        public string Guid { get; set; }
        public long? Version { get; set; }
        public DateTime? VersionDateTime { get; set; }
        public string VcsRevision { get; set; }
        public DateTime? VcsRevisionDateTime { get; set; }
        public List<ProjectDocumentState> Documents { get; set; }
    }
}
