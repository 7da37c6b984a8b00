// Stand-in for the host SDK's Melnotro.Sdk.DxpAppServer.ProjectsProxy.ProjectsSearchParams: a page of a project search.
namespace Melnotro.Sdk.DxpAppServer.ProjectsProxy
{
    public class ProjectsSearchParams
    {
        public string Filter { get; set; }
        public int StartIndex { get; set; }
        public int CountPerPage { get; set; }
        public bool OrderByAsc { get; set; }
        public string OrderByField { get; set; }
        public bool IncludeAccessRights { get; set; }
    }
}
