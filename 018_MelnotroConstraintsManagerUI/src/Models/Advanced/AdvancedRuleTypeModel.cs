using Melnotro.Controls.Wpf;
using Melnotro.ConstraintsManager.UI.Models.Rules;

namespace Melnotro.ConstraintsManager.UI.Models.Advanced
{
    /// <summary>
    /// A rule type in the advanced editor's list, grouped by its class and ordered within it.
    /// </summary>
    public class AdvancedRuleTypeModel : NotifyPropertyChangedBase
    {
        private int orderInGroup;

        public RuleClassType RuleClassType { get; set; }

        public int OrderInGroup
        {
            get => orderInGroup;
            set => Set(ref orderInGroup, value);
        }
    }
}
