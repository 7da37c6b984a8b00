// Stand-in for the host SDK's Melnotro.Sdk.DxpAppServer.ProjectsProxy.ProjectValidationParameter: a value to check for a new project, and the service's suggestion.
namespace Melnotro.Sdk.DxpAppServer.ProjectsProxy
{
    public class ProjectValidationParameter
    {
        public string Name { get; set; }
        public string Value { get; set; }
        public string SuggestedValue { get; set; }
    }
}
