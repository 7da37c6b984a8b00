// Stand-in for the host SDK's Melnotro.Sdk.DxpAppServer.ProjectsProxy.PJS_PROJECTPARAMETER: a parameter of a project.
namespace Melnotro.Sdk.DxpAppServer.ProjectsProxy
{
    public class PJS_PROJECTPARAMETER
    {
        public string OBJECTGUID { get; set; }
        public string PARAMETERNAME { get; set; }
        public int PARAMETERSOURCE { get; set; }
        public string PARAMETERVALUE { get; set; }
    }
}
