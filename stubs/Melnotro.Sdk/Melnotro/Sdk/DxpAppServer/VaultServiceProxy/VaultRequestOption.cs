// Stand-in for the host SDK's Melnotro.Sdk.DxpAppServer.VaultServiceProxy.VaultRequestOption.
namespace Melnotro.Sdk.DxpAppServer.VaultServiceProxy
{
    public enum VaultRequestOption
    {
        NoMailbox,
        IncludeRevisions,
        NoLifeCycleStates
    }
}
