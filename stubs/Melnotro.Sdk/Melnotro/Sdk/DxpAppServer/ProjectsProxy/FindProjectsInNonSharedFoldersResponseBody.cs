// Stand-in for the host SDK's Melnotro.Sdk.DxpAppServer.ProjectsProxy.FindProjectsInNonSharedFoldersResponseBody.
namespace Melnotro.Sdk.DxpAppServer.ProjectsProxy
{
    public class FindProjectsInNonSharedFoldersResponseBody
    {
        public ProjectExt[] FindProjectsInNonSharedFoldersResult { get; set; } = new ProjectExt[0];
    }
}
