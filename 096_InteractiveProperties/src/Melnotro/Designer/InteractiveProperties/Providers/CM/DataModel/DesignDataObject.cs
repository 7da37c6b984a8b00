using System.Linq;
using Melnotro.ConstraintsManager.Abstractions.Integrations.IppIntegrations;
using Melnotro.Designer.InteractiveProperties.Providers.CM.DataModel.Wrappers;

namespace Melnotro.Designer.InteractiveProperties.Providers.CM.DataModel
{
    /// <summary>
    /// The design constraints page: its rule columns, grouped by rule type, and their visibility.
    /// </summary>
    public class DesignDataObject : BaseCmDataObject
    {
        private IRuleColumnWrapper[] columns;

        public DesignDataObject(IConstraintsManagerEntity parentObject)
            : base(parentObject)
        {
        }

        /// <summary>
        /// Each rule type is a group column followed by one column per rule of that type.
        /// </summary>
        public IRuleColumnWrapper[] Columns => columns ?? (columns = ParentObject.GetRules()
            .GroupBy(rule => rule.RuleType)
            .SelectMany(type =>
            {
                var group = new RuleColumnWrapper(type.Key.ToString(), null, ParentObject);
                return new[] { group }.Concat(type.Select(rule => new RuleColumnWrapper(rule.Identity, group, ParentObject)));
            })
            .ToArray<IRuleColumnWrapper>());

        public bool ShowDefaultRuleValues
        {
            get => ParentObject.GetShowDefaultRuleValues();
            set => ParentObject.SetShowDefaultRuleValues(value);
        }

        public void BeginGroupUpdate() => ParentObject.BeginGroupUpdate();

        public void EndGroupUpdate() => ParentObject.EndGroupUpdate();
    }
}
