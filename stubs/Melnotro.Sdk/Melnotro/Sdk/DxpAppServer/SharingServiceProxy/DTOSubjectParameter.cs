// Stand-in for the host SDK's Melnotro.Sdk.DxpAppServer.SharingServiceProxy.DTOSubjectParameter: a named value of a shared design.
namespace Melnotro.Sdk.DxpAppServer.SharingServiceProxy
{
    public class DTOSubjectParameter
    {
        public string Name { get; set; }
        public string Value { get; set; }
    }
}
