// Stand-in for the host SDK's Melnotro.Sdk.DxpAppServer.Contracts.LoginResult.
namespace Melnotro.Sdk.DxpAppServer.Contracts
{
    public class LoginResult
    {
        public string SessionId { get; set; }

        public string[] AllowedFeatures { get; set; }
    }
}
