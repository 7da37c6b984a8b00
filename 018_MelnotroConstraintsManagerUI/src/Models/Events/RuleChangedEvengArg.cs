using System;
using Melnotro.ConstraintsManager.UI.Models.Rules;

namespace Melnotro.ConstraintsManager.UI.Models.Events
{
    /// <summary>A rule of a row is being changed; the change is applied after the event.</summary>
    public class RuleChangedEvengArg : EventArgs
    {
        public RuleChangedEvengArg(BaseRule rule)
        {
            Rule = rule;
        }

        public BaseRule Rule { get; }
    }
}
