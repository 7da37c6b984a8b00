// Stand-in for the host SDK's identity service record Melnotro.Sdk.DxpAppServer.IDSServiceProxy.IDS_User.
namespace Melnotro.Sdk.DxpAppServer.IDSServiceProxy
{
    public class IDS_User
    {
        public string UserId { get; set; }
        public string GlobalUserGuid { get; set; }
        public string Email { get; set; }
        public string UserName { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string ProfilePictureName { get; set; }
        public string DefaultAvatarBrush { get; set; }
        public string Organisation { get; set; }
    }
}
