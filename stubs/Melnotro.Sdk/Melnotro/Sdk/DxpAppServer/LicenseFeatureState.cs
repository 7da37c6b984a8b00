// Stand-in for the host SDK's Melnotro.Sdk.DxpAppServer.LicenseFeatureState.
namespace Melnotro.Sdk.DxpAppServer
{
    public enum LicenseFeatureState
    {
        Unavailable
    }
}
