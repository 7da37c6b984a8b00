// Stand-in for the host SDK's Melnotro.Sdk.DxpAppServer.VaultItemRevisionLink: a parent revision's use of a child revision.
namespace Melnotro.Sdk.DxpAppServer
{
    public class VaultItemRevisionLink
    {
        public string ParentItemRevisionGUID { get; set; }

        public string ChildItemRevisionGUID { get; set; }
    }
}
