// Stand-in for the host SDK's Melnotro.Sdk.DxpAppServer.IDSQueryUsers: users the identity service found.
using System.Collections.Generic;

namespace Melnotro.Sdk.DxpAppServer
{
    public class IDSQueryUsers
    {
        public List<IDSUser> Records { get; set; } = new List<IDSUser>();
    }
}
