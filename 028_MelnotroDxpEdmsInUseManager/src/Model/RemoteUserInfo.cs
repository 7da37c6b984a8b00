using System.Drawing;
using Melnotro.Sdk.DxpAppServer;

namespace Melnotro.Dxp.Edms.InUseManager.Model
{
    /// <summary>
    /// A workspace user's details for the in-use marks. The global account, when there is one,
    /// gives the name and e-mail; the key is always the workspace user's id.
    /// </summary>
    public class RemoteUserInfo
    {
        public RemoteUserInfo(IDSUser workspaceUser, IDSUser globalUser, string profilePictureFileName, Color color)
        {
            var user = globalUser ?? workspaceUser;
            UserGuid = workspaceUser.UserId;
            FullName = $"{user.FirstName} {user.LastName}".Trim();
            if (string.IsNullOrEmpty(FullName))
            {
                FullName = user.UserName;
            }
            EMail = user.Email;
            ProfilePictureFileName = profilePictureFileName;
            Color = color;
        }

        public string UserGuid { get; }
        public string FullName { get; }
        public string EMail { get; }
        public string ProfilePictureFileName { get; }
        public Color Color { get; }

        /// <summary>
        /// Set when the account's picture changed after the user was cached, so the next load
        /// reads the user again.
        /// </summary>
        public bool NeedUpdateAccount { get; private set; }

        public void AccountWasUpdated() => NeedUpdateAccount = true;
    }
}
