/*
 * Picks a rule's detail cell template by the key name|DetailCellTemplate, using the rule's Name,
 * or Default for any item that is not a BaseRule.
 */
using System.Windows;
using System.Windows.Controls;
using Melnotro.ConstraintsManager.UI.Models.Rules;

namespace Melnotro.ConstraintsManager.UI.Views.TemplateSelectors
{
    public class RuleDetailTemplateSelector : BaseDataTemplateSelector
    {
        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            var rule = item as BaseRule;
            if (rule != null)
            {
                // A rule with no matching resource gets null here, because Default is used only
                // for non-rule items.
                return TryGetDataTemplate(GetResourceName(rule.Name));
            }

            return TryGetDataTemplate(GetResourceName("Default"));
        }

        private string GetResourceName(string name)
        {
            return $"{name}|DetailCellTemplate";
        }
    }
}
