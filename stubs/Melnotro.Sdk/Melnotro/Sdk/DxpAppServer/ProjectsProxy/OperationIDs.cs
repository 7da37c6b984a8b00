// Stand-in for the host SDK's enum Melnotro.Sdk.DxpAppServer.ProjectsProxy.OperationIDs: project operations a permission is asked for.
namespace Melnotro.Sdk.DxpAppServer.ProjectsProxy
{
    public enum OperationIDs
    {
        View = 1
    }
}
