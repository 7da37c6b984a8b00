/*
 * Maps a RoutingCornerType value to the application template keyed Routing plus the member name
 * through the base class cache; any other item gets null.
 */
using System.Windows;
using System.Windows.Controls;
using Melnotro.ConstraintsManager.Implementation.Rules;
using Melnotro.ConstraintsManager.UI.Models.Rules;

namespace Melnotro.ConstraintsManager.UI.Views.TemplateSelectors
{
    public class RoutingCornerTypeTemplateSelector : BaseDataTemplateSelector
    {
        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            if (item is RoutingCornerType routingCorner)
            {
                // A member with no matching resource yields null, and the cache keeps that null
                // for later calls.
                return TryGetDataTemplate(GetResourceName(routingCorner.ToString()));
            }

            return null;
        }

        private string GetResourceName(string name)
        {
            return $"Routing{name}";
        }
    }
}
