// Stand-in for the host SDK's Melnotro.Sdk.DxpAppServer.VaultServiceProxy.WhereUsedByItemParams: one page of a where-used query.
namespace Melnotro.Sdk.DxpAppServer.VaultServiceProxy
{
    public class WhereUsedByItemParams
    {
        public string ItemGuid { get; set; }

        public int Start { get; set; }

        public int Limit { get; set; }
    }
}
