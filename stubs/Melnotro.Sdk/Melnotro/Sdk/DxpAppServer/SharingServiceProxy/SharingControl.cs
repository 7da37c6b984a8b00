// Stand-in for the host SDK's Melnotro.Sdk.DxpAppServer.SharingServiceProxy.SharingControl: what people a design is shared with may do.
namespace Melnotro.Sdk.DxpAppServer.SharingServiceProxy
{
    [System.Flags]
    public enum SharingControl
    {
        EditorsCanShare = 1,
        ViewersCanDownload = 2
    }
}
