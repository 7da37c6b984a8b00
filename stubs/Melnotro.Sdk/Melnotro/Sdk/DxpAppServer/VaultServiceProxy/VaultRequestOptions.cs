// Stand-in for the host SDK's Melnotro.Sdk.DxpAppServer.VaultServiceProxy.VaultRequestOptions: the options of a vault query.
using System.Collections.Generic;

namespace Melnotro.Sdk.DxpAppServer.VaultServiceProxy
{
    public class VaultRequestOptions : List<VaultRequestOption>
    {
        public VaultRequestOptions(params VaultRequestOption[] options)
            : base(options)
        {
        }
    }
}
