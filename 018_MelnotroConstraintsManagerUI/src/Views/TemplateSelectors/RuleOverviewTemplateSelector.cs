/*
 * Picks a rule's overview cell template, keyed by its Name with OverViewCellTemplate appended, and
 * falls back to the UnderConstruction template.
 */
using System.Windows;
using System.Windows.Controls;
using Melnotro.ConstraintsManager.UI.Models.Rules;

namespace Melnotro.ConstraintsManager.UI.Views.TemplateSelectors
{
    public class RuleOverviewTemplateSelector : BaseDataTemplateSelector
    {
        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            if (item is BaseRule rule)
            {
                // A missing rule template is cached as null, so later calls reach the fallback
                // without searching the resources again.
                return TryGetDataTemplate(GetResourceName(rule.Name)) ??
                       TryGetDataTemplate(GetResourceName("UnderConstruction"));
            }

            return TryGetDataTemplate(GetResourceName("UnderConstruction"));
        }

        private string GetResourceName(string name)
        {
            return $"{name}OverViewCellTemplate";
        }
    }
}
