// Stand-in for the host SDK's Melnotro.Sdk.DxpAppServer.VaultParameter: a named parameter of a vault object.
namespace Melnotro.Sdk.DxpAppServer
{
    public class VaultParameter
    {
        public string HRID { get; set; }

        public string ParameterValue { get; set; }
    }
}
