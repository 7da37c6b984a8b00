using System.Linq;
using Melnotro.ConstraintsManager.Abstractions;
using Melnotro.ConstraintsManager.Comparison.Implementation;
using Melnotro.ConstraintsManager.UI.Models;
using Melnotro.ConstraintsManager.UI.Models.Design;
using Melnotro.ConstraintsManager.UI.Services;
using Melnotro.Controls.Wpf;

namespace Melnotro.ConstraintsManager.UI.ViewModels
{
    /// <summary>The constraint set cell of a row linked to a set: whether the row's rules still follow the set.</summary>
    public class OverviewRuleConstraintConnectionViewModel : NotifyPropertyChangedBase
    {
        private readonly DesignConstraintModel model;

        public OverviewRuleConstraintConnectionViewModel(DesignConstraintModel model, ConstraintsViewType viewType,
            IRuleModelService ruleModelService, IEditingService editingService, IComparisonService comparisonService,
            INavigationService navigationService)
        {
            this.model = model;
        }

        /// <summary>True when a rule of the linked set no longer gives its values to the row.</summary>
        public bool AnyRuleChanged => model.ConstraintSet?.Rules.Any(data =>
            !model.FindRule(data.RuleType, out var rule) || !rule.IsTemplateUsed) == true;

        public void Refresh()
        {
            OnPropertyChanged(nameof(AnyRuleChanged));
        }
    }
}
