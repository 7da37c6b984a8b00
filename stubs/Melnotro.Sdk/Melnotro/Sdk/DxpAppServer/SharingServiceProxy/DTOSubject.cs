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
        public string OriginalId { get; set; }
        public System.DateTime OriginalTimestamp { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public string Type { get; set; }
        public DTOSubjectParameter[] Parameters { get; set; }
        public string CreatedByFirstName { get; set; }
        public string CreatedByLastName { get; set; }
        public bool CanDownload { get; set; }
        public bool CanShare { get; set; }
    }
}
