// Stand-in for the host SDK's identity service client Melnotro.Sdk.DxpAppServer.IDSClient: sign-in is not rebuilt, so a login gives a session and grants no licensed feature.
using System;
using Melnotro.Sdk.DxpAppServer.Contracts;

namespace Melnotro.Sdk.DxpAppServer
{
    public class IDSClient : IDisposable
    {
        public enum UserPictureSize
        {
            Small,
            Large
        }

        public IDSClient(string url)
        {
            Url = url;
        }

        public string Url { get; }

        public string SessionID { get; set; }

        public LoginResult Login(string userName, string password)
        {
            SessionID = Guid.NewGuid().ToString();
            return new LoginResult { SessionId = SessionID, AllowedFeatures = new string[0] };
        }

        // The identity service here holds no users and no pictures.
        public IDSQueryUsers QueryUsersDetails(IDSUserFilter filter, int maxRows) => new IDSQueryUsers();

        public byte[] DowloadUserProfilePicture(IDSUser user, UserPictureSize size) => new byte[0];

        public void Dispose()
        {
        }
    }
}
