// Stand-in for the host SDK's Melnotro.Sdk.DxpAppServer.SharingServiceProxy.DTOSubject: a shared design as the sharing service returns it.
namespace Melnotro.Sdk.DxpAppServer.SharingServiceProxy
{
    public class DTOSubject
    {
        public string Id { get; set; }
        public string SourceId { get; set; }
        public string CreatedBy { get; set; }
        public SharingControl SharingControl { get; set; }
        public bool CanUpdateSharingControl { get; set; }
        public string Preview3DPCBUrl { get; set; }
    }
}
