// Stand-in for the host SDK's Melnotro.Sdk.DxpAppServer.Projects.Project: a project record of the projects service.
using System;
using Melnotro.Sdk.DxpAppServer.ProjectsProxy;

namespace Melnotro.Sdk.DxpAppServer.Projects
{
    public class Project
    {
        public string GUID { get; set; }
        public string HRID { get; set; }
        public string NAME { get; set; }
        public string Description { get; set; }
        public DateTime LastModifiedAt { get; set; }
        public string RepositoryGUID { get; set; }
        public string RepositoryPath { get; set; }
        public string ProjectType { get; set; }
        public DateTime CreatedAt { get; set; }
        public string CreatedByGUID { get; set; }
        public string LastModifiedByGUID { get; set; }
        public int AccessType { get; set; }
        public string SOURCEPROJECTGUID { get; set; }
        public PJS_PROJECTPARAMETER[] Parameters { get; set; } = new PJS_PROJECTPARAMETER[0];
    }
}
