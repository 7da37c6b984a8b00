// Stand-in for the host's Melnotro.ConstraintsManager.Implementation.Rules.RoutingTopologyType: the net topology a routing rule asks for. No caller names a value.
namespace Melnotro.ConstraintsManager.Implementation.Rules
{
    public enum RoutingTopologyType
    {
    }
}
