/*
 * Picks the additional-detail cell template for a rule. Width, Clearance, BoardOutlineClearance
 * and DiffPairsRouting each have their own template, and every other rule name or non-rule item
 * gets the Default one.
 */
using System.Windows;
using System.Windows.Controls;
using Melnotro.ConstraintsManager.UI.Models.Rules;

namespace Melnotro.ConstraintsManager.UI.Views.TemplateSelectors
{
    public class RuleAdditionalDetailTemplateSelector : BaseDataTemplateSelector
    {
        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            var baseRule = item as BaseRule;
            DataTemplate template;
            if (baseRule != null)
            {
                switch (baseRule.Name)
                {
                    case "Width":
                    case "Clearance":
                    case "BoardOutlineClearance":
                    case "DiffPairsRouting":
                        template = TryGetDataTemplate(GetResourceName(baseRule.Name));
                        break;
                    default:
                        template = TryGetDataTemplate(GetResourceName("Default"));
                        break;
                }
            }
            else
            {
                template = TryGetDataTemplate(GetResourceName("Default"));
            }

            return template;
        }

        private string GetResourceName(string name)
        {
            // Keys take the form name|AdditionalDetailCellTemplate, for example
            // Width|AdditionalDetailCellTemplate; the other rule selectors build their keys the
            // same way with a different suffix.
            return $"{name}|AdditionalDetailCellTemplate";
        }
    }
}
