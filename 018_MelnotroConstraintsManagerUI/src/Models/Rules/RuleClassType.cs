namespace Melnotro.ConstraintsManager.UI.Models.Rules
{
    /// <summary>
    /// The class of rules a rule type is listed under.
    /// </summary>
    public enum RuleClassType
    {
    }
}
