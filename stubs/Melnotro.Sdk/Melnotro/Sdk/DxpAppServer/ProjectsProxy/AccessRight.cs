// Stand-in for the host SDK's Melnotro.Sdk.DxpAppServer.ProjectsProxy.AccessRight: the access a default entry grants.
namespace Melnotro.Sdk.DxpAppServer.ProjectsProxy
{
    public static class AccessRight
    {
        public const AccessRights AllArea = AccessRights.Edit;
    }
}
