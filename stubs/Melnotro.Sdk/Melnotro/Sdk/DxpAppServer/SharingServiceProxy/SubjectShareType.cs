// Stand-in for the host SDK's Melnotro.Sdk.DxpAppServer.SharingServiceProxy.SubjectShareType: how a person holds a shared design.
namespace Melnotro.Sdk.DxpAppServer.SharingServiceProxy
{
    public enum SubjectShareType
    {
        Shared,
        Owner
    }
}
