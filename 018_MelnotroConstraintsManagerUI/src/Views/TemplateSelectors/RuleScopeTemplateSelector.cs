/*
 * Picks a rule's scope template keyed name|ScopeTemplate. Default rules get the Default template,
 * other rules get the one named after them, and a missing template or a non-rule item falls back
 * to Default.
 */
using System.Windows;
using System.Windows.Controls;
using Melnotro.ConstraintsManager.UI.Models.Rules;

namespace Melnotro.ConstraintsManager.UI.Views.TemplateSelectors
{
    public class RuleScopeTemplateSelector : BaseDataTemplateSelector
    {
        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            DataTemplate template = null;

            if (item is BaseRule rule)
            {
                // This check comes first, so a default rule never uses a template named after it.
                if (rule.IsDefault)
                {
                    return TryGetDataTemplate(GetResourceName("Default"));
                }

                template = TryGetDataTemplate(GetResourceName(rule.Name));
            }

            return template ?? TryGetDataTemplate(GetResourceName("Default"));
        }

        private string GetResourceName(string name)
        {
            return $"{name}|ScopeTemplate";
        }
    }
}
