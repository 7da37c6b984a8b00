// Stand-in for the host SDK's vault service client Melnotro.Sdk.DxpAppServer.VaultClientSM: the vault here holds no items, so a query finds none.
namespace Melnotro.Sdk.DxpAppServer
{
    public class VaultClientSM
    {
        public VaultClientSM(string url)
        {
            Url = url;
        }

        public string Url { get; }

        public string SessionID { get; set; }

        public virtual VaultItemList GetItems(string filter) => new VaultItemList();
    }
}
