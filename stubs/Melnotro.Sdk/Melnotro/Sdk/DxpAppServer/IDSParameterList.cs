// Stand-in for the host SDK's Melnotro.Sdk.DxpAppServer.IDSParameterList: one record as name/value pairs.
using System.Collections.Generic;

namespace Melnotro.Sdk.DxpAppServer
{
    public class IDSParameterList : List<IDSParameter>
    {
    }
}
