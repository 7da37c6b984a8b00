// Stand-in for the host SDK's Melnotro.Sdk.DxpAppServer.VaultItemList: vault items a query found.
using System.Collections.Generic;

namespace Melnotro.Sdk.DxpAppServer
{
    public class VaultItemList : List<VaultItem>
    {
    }
}
