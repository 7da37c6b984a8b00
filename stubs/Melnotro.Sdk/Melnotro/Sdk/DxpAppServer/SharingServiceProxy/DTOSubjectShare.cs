// Stand-in for the host SDK's Melnotro.Sdk.DxpAppServer.SharingServiceProxy.DTOSubjectShare: one person a shared design is shared with.
namespace Melnotro.Sdk.DxpAppServer.SharingServiceProxy
{
    public class DTOSubjectShare
    {
        public string TrusteeGuid { get; set; }
        public string TrusteeFirstName { get; set; }
        public string TrusteeLastName { get; set; }
        public string TrusteeUserName { get; set; }
        public string TrusteeUserPic { get; set; }
        public AccessRight AccessRight { get; set; }
        public SubjectShareType Type { get; set; }
    }
}
