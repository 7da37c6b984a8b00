// Stand-in for the host SDK's Melnotro.Sdk.DxpAppServer.ProjectsProxy.ProjectExt: a project record with its creator, editor and sharing.
using System;

namespace Melnotro.Sdk.DxpAppServer.ProjectsProxy
{
    public class ProjectExt
    {
        public string GUID { get; set; }
        public string HRID { get; set; }
        public string NAME { get; set; }
        public string DESCRIPTION { get; set; }
        public DateTime LASTMODIFIEDAT { get; set; }
        public string CreatorFirstName { get; set; }
        public string CreatorLastName { get; set; }
        public string CreatorUserName { get; set; }
        public string ModifiedByFirstName { get; set; }
        public string ModifiedByLastName { get; set; }
        public string ModifiedByUserName { get; set; }
        public string REPOSITORYGUID { get; set; }
        public string REPOSITORYPATH { get; set; }
        public string PROJECTTYPE { get; set; }
        public DateTime CREATEDAT { get; set; }
        public string CREATEDBYGUID { get; set; }
        public string LASTMODIFIEDBYGUID { get; set; }
        public int ACCESSTYPE { get; set; }
        public string SOURCEPROJECTGUID { get; set; }
        public int? SHARINGCONTROL { get; set; }
        public bool CanShare { get; set; }
        public bool CanDownload { get; set; }
        public bool CanUpdateSharingControl { get; set; }
        public PJS_PROJECTPARAMETER[] Parameters { get; set; } = new PJS_PROJECTPARAMETER[0];
    }
}
