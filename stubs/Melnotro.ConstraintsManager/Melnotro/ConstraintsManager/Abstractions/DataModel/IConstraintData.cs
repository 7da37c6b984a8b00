// Stand-in for the host's Melnotro.ConstraintsManager.Abstractions.DataModel.IConstraintData: one constraint.
namespace Melnotro.ConstraintsManager.Abstractions.DataModel
{
    public interface IConstraintData
    {
        string Identity { get; }
    }
}
