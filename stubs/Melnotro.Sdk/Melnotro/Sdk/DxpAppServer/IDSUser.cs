// Stand-in for the host SDK's Melnotro.Sdk.DxpAppServer.IDSUser: an identity service user record.
using Melnotro.Sdk.DxpAppServer.IDSServiceProxy;

namespace Melnotro.Sdk.DxpAppServer
{
    public class IDSUser
    {
        public IDSUser(IDS_User user)
        {
            UserId = user.UserId;
            GlobalUserGuid = user.GlobalUserGuid;
            Email = user.Email;
            UserName = user.UserName;
            FirstName = user.FirstName;
            LastName = user.LastName;
            ProfilePictureName = user.ProfilePictureName;
            DefaultAvatarBrush = user.DefaultAvatarBrush;
            Organisation = user.Organisation;
        }

        public string UserId { get; }
        public string GlobalUserGuid { get; }
        public string Email { get; }
        public string UserName { get; }
        public string FirstName { get; }
        public string LastName { get; }
        public string ProfilePictureName { get; }
        public string DefaultAvatarBrush { get; }
        public string Organisation { get; }
    }
}
