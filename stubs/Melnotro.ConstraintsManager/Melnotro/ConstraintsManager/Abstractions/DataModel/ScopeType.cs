// Stand-in for the host's Melnotro.ConstraintsManager.Abstractions.DataModel.ScopeType: the kind of object a scope names.
namespace Melnotro.ConstraintsManager.Abstractions.DataModel
{
    public enum ScopeType
    {
        None,
        Layers
    }
}
