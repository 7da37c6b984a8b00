/*
 * Marks a class as an exported rule, recording its name, description, rule class type and the
 * scope group types it applies to.
 */
using System;
using Melnotro.ConstraintsManager.Abstractions.DataModel;
using Melnotro.ConstraintsManager.UI.Models.Rules;

namespace Melnotro.ConstraintsManager.Implementation.Attributes
{
    [AttributeUsage(AttributeTargets.Class)]
    public class ExportRuleAttribute : Attribute
    {
        private readonly string name;
        private readonly string description;
        private readonly RuleClassType ruleClassType;
        private readonly ScopeGroupType[] ruleGroupTypes;

        /// <summary>
        /// Reuses name as the description; when no group types are given, params yields an empty
        /// array rather than null.
        /// </summary>
        public ExportRuleAttribute(string name, RuleClassType ruleClassType, params ScopeGroupType[] ruleTypes)
            : this(name, name, ruleClassType, ruleTypes)
        {
        }

        /// <summary>
        /// The type of the second argument, string or RuleClassType, decides which constructor a
        /// call binds to.
        /// </summary>
        public ExportRuleAttribute(string name, string description, RuleClassType ruleClassType, params ScopeGroupType[] ruleGroupTypes)
        {
            this.name = name;
            this.ruleClassType = ruleClassType;
            this.description = description;
            this.ruleGroupTypes = ruleGroupTypes;
        }

        public string Name => name;

        public string Description => description;

        public RuleClassType RuleClassType => ruleClassType;

        public ScopeGroupType[] RuleGroupTypes => ruleGroupTypes;
    }
}
