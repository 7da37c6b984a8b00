// Stand-in for the host's Melnotro.ConstraintsManager.Implementation.Rules.BaseRuleData: the data of one rule, which the PCB editor's rule frame edits.
namespace Melnotro.ConstraintsManager.Implementation.Rules
{
    public abstract class BaseRuleData
    {
    }
}
