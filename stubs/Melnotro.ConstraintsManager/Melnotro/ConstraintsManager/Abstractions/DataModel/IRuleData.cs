// Stand-in for the host's Melnotro.ConstraintsManager.Abstractions.DataModel.IRuleData: one rule of a constraint.
namespace Melnotro.ConstraintsManager.Abstractions.DataModel
{
    public interface IRuleData
    {
        string Identity { get; }

        RuleType RuleType { get; }

        string Name { get; }

        /// <summary>The order in which the board applies rules of one type.</summary>
        uint InternalPriority { get; set; }

        /// <summary>The rule of a linked constraint set whose values this rule takes.</summary>
        IRuleData Template { get; set; }
    }
}
