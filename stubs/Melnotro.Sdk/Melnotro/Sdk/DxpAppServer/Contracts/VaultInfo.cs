// Stand-in for the host SDK's Melnotro.Sdk.DxpAppServer.Contracts.VaultInfo.
namespace Melnotro.Sdk.DxpAppServer.Contracts
{
    public class VaultInfo
    {
        public string[] Parameters { get; set; }
    }
}
