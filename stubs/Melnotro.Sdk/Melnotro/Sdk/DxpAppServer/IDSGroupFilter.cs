// Stand-in for the host SDK's Melnotro.Sdk.DxpAppServer.IDSGroupFilter: a group search of the identity service.
namespace Melnotro.Sdk.DxpAppServer
{
    public class IDSGroupFilter
    {
        public IDSGroupFilter(bool activeOnly)
        {
            ActiveOnly = activeOnly;
        }

        public bool ActiveOnly { get; }
    }
}
