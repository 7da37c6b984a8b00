// Stand-in for the host's Melnotro.ConstraintsManager.Abstractions.DataModel.ScopeGroupType: what a rule's scopes apply to.
namespace Melnotro.ConstraintsManager.Abstractions.DataModel
{
    public enum ScopeGroupType
    {
        Component
    }
}
