// Stand-in for the host SDK's Melnotro.Sdk.DxpAppServer.ProjectsProxy.AddProjectValidationResponse.
namespace Melnotro.Sdk.DxpAppServer.ProjectsProxy
{
    public class AddProjectValidationResponse
    {
        public AddProjectValidationResponseBody Body { get; set; } = new AddProjectValidationResponseBody();
    }
}
