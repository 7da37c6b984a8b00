// Stand-in for the host's Melnotro.ConstraintsManager.Implementation.Scopes.BaseScopeData: the base of scopes and scope groups.
namespace Melnotro.ConstraintsManager.Implementation.Scopes
{
    public abstract class BaseScopeData
    {
    }
}
