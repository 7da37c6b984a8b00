// Stand-in for the host SDK's Melnotro.Sdk.DxpAppServer.IDSQueryGroups: groups the identity service found.
using System.Collections.Generic;

namespace Melnotro.Sdk.DxpAppServer
{
    public class IDSQueryGroups
    {
        public List<IDSParameterList> Groups { get; set; } = new List<IDSParameterList>();
    }
}
