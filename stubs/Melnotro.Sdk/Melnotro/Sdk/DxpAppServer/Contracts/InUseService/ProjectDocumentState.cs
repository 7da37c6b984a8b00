// Stand-in for the host SDK's in-use service contract Melnotro.Sdk.DxpAppServer.Contracts.InUseService.ProjectDocumentState: a document's version and its users on the server.
using System;
using System.Collections.Generic;

namespace Melnotro.Sdk.DxpAppServer.Contracts.InUseService
{
    public class ProjectDocumentState
    {
        public string RelativePath { get; set; }
        public long? Version { get; set; }
        public List<DocumentUsage> Usages { get; set; }
    }
}
