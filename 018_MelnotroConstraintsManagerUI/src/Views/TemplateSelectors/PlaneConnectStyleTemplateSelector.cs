/*
 * Maps a ConductorsCountType value to the cached application template whose key is
 * PlaneConnectStyle followed by the enum member's name; other items get no template.
 */
using System.Windows;
using System.Windows.Controls;
using Melnotro.ConstraintsManager.Implementation.Rules;
using Melnotro.ConstraintsManager.UI.Models.Rules;

namespace Melnotro.ConstraintsManager.UI.Views.TemplateSelectors
{
    public class PlaneConnectStyleTemplateSelector : BaseDataTemplateSelector
    {
        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            if (item is ConductorsCountType conductorsCount)
            {
                // ToString on an enum gives the member name, so renaming a member needs a matching
                // resource key.
                return TryGetDataTemplate(GetResourceName(conductorsCount.ToString()));
            }

            return null;
        }

        private string GetResourceName(string name)
        {
            return $"PlaneConnectStyle{name}";
        }
    }
}
