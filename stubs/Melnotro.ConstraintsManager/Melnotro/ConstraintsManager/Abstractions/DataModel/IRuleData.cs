// Stand-in for the host's Melnotro.ConstraintsManager.Abstractions.DataModel.IRuleData: one rule of a constraint.
namespace Melnotro.ConstraintsManager.Abstractions.DataModel
{
    public interface IRuleData
    {
        string Identity { get; }

        RuleType RuleType { get; }
    }
}
