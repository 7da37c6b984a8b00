/*
 * Maps a RoutingTopologyType value to the application template keyed RoutingTopology plus the
 * member name, cached by the base class; other items get null.
 */
using System.Windows;
using System.Windows.Controls;
using Melnotro.ConstraintsManager.Implementation.Rules;
using Melnotro.ConstraintsManager.UI.Models.Rules;

namespace Melnotro.ConstraintsManager.UI.Views.TemplateSelectors
{
    public class RoutingTopologyTemplateSelector : BaseDataTemplateSelector
    {
        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            if (item is RoutingTopologyType routingTopology)
            {
                // A member with no matching resource yields null, and the cache keeps that null
                // for later calls.
                return TryGetDataTemplate(GetResourceName(routingTopology.ToString()));
            }

            return null;
        }

        private string GetResourceName(string name)
        {
            return $"RoutingTopology{name}";
        }
    }
}
