// Stand-in for the host's Melnotro.ConstraintsManager.Abstractions.IConstraintData: one constraint.
namespace Melnotro.ConstraintsManager.Abstractions
{
    public interface IConstraintData
    {
        string Identity { get; }
    }
}
