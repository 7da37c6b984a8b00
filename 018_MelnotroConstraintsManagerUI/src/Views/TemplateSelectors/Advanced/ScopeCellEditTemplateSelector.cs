/*
 * Chooses the edit template for a scope cell. An item that is not a scope expression model gets
 * the empty template, a named expression gets the named edit template, and any other expression
 * gets the custom one.
 */
namespace Melnotro.ConstraintsManager.UI.Views.TemplateSelectors.Advanced
{
    using System.Windows;
    using System.Windows.Controls;

    using Melnotro.ConstraintsManager.UI.Models.Advanced;

    public class ScopeCellEditTemplateSelector : BaseScopeCellTemplateSelector
    {
        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            if (container is FrameworkElement el)
            {
                // A null item, or an item of another type, counts as no expression and gets the
                // empty template.
                var scopeExpression = item as AdvancedScopeExpressionModel;

                if (scopeExpression == null)
                {
                    return TryGetDataTemplate("EmptyScopeTemplate", el);
                }

                if (scopeExpression.IsNamedExpression)
                {
                    return TryGetDataTemplate("NamedScopeEditTemplate", el);
                }

                return TryGetDataTemplate("CustomScopeEditTemplate", el);
            }

            return base.SelectTemplate(item, container);
        }
    }
}
