// Stand-in for the host SDK's Melnotro.Sdk.DxpAppServer.IDSAssets: groups the identity service found, each a list of named values.
using System.Collections.Generic;

namespace Melnotro.Sdk.DxpAppServer
{
    public class IDSAssets : List<IDSParameterList>
    {
    }
}
