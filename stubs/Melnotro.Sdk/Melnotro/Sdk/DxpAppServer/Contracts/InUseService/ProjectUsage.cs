// Stand-in for the host SDK's in-use service contract Melnotro.Sdk.DxpAppServer.Contracts.InUseService.ProjectUsage: what the user edits, views, observes and closed in one project.
using System;
using System.Collections.Generic;

namespace Melnotro.Sdk.DxpAppServer.Contracts.InUseService
{
    public class ProjectUsage
    {
        public string Guid { get; set; }
        public List<string> EditedDocuments { get; set; }
        public List<string> ViewedDocuments { get; set; }
        public List<string> ObservedDocuments { get; set; }
        public List<string> ClosedDocuments { get; set; }
    }
}
