// Stand-in for the host SDK's Melnotro.Sdk.DxpAppServer.VaultItemLink: a parent item's use of a child item.
namespace Melnotro.Sdk.DxpAppServer
{
    public class VaultItemLink
    {
        public string ParentItemGUID { get; set; }

        public string ChildItemGUID { get; set; }
    }
}
