// Stand-in for the host's Melnotro.ConstraintsManager.Implementation.Rules.RoutingCornerType: the corner style a routing rule asks for. No caller names a value.
namespace Melnotro.ConstraintsManager.Implementation.Rules
{
    public enum RoutingCornerType
    {
    }
}
