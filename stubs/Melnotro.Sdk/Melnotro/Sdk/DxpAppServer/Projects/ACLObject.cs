// Stand-in for the host SDK's Melnotro.Sdk.DxpAppServer.Projects.ACLObject: one access entry of a project.
namespace Melnotro.Sdk.DxpAppServer.Projects
{
    public class ACLObject
    {
        public string ObjectGUID { get; set; }
        public System.DateTime LastModifiedAt { get; set; }
        public int AccessRights { get; set; }
        public string ObjectType { get; set; }
        public string TrusteeGUID { get; set; }
        public int TrusteeType { get; set; }
    }
}
