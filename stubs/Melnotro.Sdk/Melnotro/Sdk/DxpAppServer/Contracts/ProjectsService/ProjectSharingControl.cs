// Stand-in for the host SDK's Melnotro.Sdk.DxpAppServer.Contracts.ProjectsService.ProjectSharingControl: what team and external members of a project may do.
namespace Melnotro.Sdk.DxpAppServer.Contracts.ProjectsService
{
    [System.Flags]
    public enum ProjectSharingControl
    {
        TeamEditorsCanShare = 1,
        ExternalEditorsCanShare = 2,
        TeamViewersCanDownload = 4,
        ExternalViewersCanDownload = 8
    }
}
