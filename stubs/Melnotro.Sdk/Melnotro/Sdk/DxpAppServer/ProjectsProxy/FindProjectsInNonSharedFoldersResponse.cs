// Stand-in for the host SDK's Melnotro.Sdk.DxpAppServer.ProjectsProxy.FindProjectsInNonSharedFoldersResponse.
namespace Melnotro.Sdk.DxpAppServer.ProjectsProxy
{
    public class FindProjectsInNonSharedFoldersResponse
    {
        public FindProjectsInNonSharedFoldersResponseBody Body { get; set; } = new FindProjectsInNonSharedFoldersResponseBody();
    }
}
