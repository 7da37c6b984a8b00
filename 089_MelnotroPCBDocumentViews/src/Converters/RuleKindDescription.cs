using System.Text.RegularExpressions;
using RT_PCB;

namespace Melnotro.PCB.DocumentViews.Converters
{
    /// <summary>
    /// The display name of a rule kind, made from its enum name: eRule_MaxMinWidth reads
    /// "Max Min Width", eRule_SMDToCorner reads "SMD To Corner".
    /// </summary>
    public static class RuleKindDescription
    {
        public static string GetDescription(TRuleKind ruleKind)
        {
            var name = ruleKind.ToString().Replace("eRule_", string.Empty).Replace('_', ' ');

            return Regex.Replace(name, "(?<=[a-z])(?=[A-Z])|(?<=[A-Z])(?=[A-Z][a-z])", " ");
        }
    }
}
