/*
 * Chooses the display template for a scope cell. An item that is not a scope expression model gets
 * the empty template, a named expression gets the named display template, and any other expression
 * gets the custom one.
 */
namespace Melnotro.ConstraintsManager.UI.Views.TemplateSelectors.Advanced
{
    using System.Windows;
    using System.Windows.Controls;

    using Melnotro.ConstraintsManager.UI.Models.Advanced;

    public class ScopeCellDisplayTemplateSelector : BaseScopeCellTemplateSelector
    {
        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            // Templates are resolved against the container element; containers that are not
            // FrameworkElements fall back to the base selector.
            if (container is FrameworkElement el)
            {
                var scopeExpression = item as AdvancedScopeExpressionModel;

                if (scopeExpression == null)
                {
                    return TryGetDataTemplate("EmptyScopeTemplate", el);
                }

                if (scopeExpression.IsNamedExpression)
                {
                    return TryGetDataTemplate("NamedScopeDisplayTemplate", el);
                }

                return TryGetDataTemplate("CustomScopeDisplayTemplate", el);
            }

            return base.SelectTemplate(item, container);
        }
    }
}
