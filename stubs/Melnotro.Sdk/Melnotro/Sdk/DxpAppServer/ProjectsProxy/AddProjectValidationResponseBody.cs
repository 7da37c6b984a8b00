// Stand-in for the host SDK's Melnotro.Sdk.DxpAppServer.ProjectsProxy.AddProjectValidationResponseBody.
namespace Melnotro.Sdk.DxpAppServer.ProjectsProxy
{
    public class AddProjectValidationResponseBody
    {
        public bool AddProjectValidationResult { get; set; }
        public ProjectValidationParameter[] outParameters { get; set; }
    }
}
