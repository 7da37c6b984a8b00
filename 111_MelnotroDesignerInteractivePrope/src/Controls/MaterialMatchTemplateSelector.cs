/*
 * Chooses a DataTemplate for a BoardStacksMatchStatus value by looking up a named resource from
 * the container. Four statuses each map to their own resource name.
 */
using System.Windows;
using System.Windows.Controls;
using Melnotro.LayerStackManager.Integrations.Board;

namespace Melnotro.Designer.InteractiveProperties.Providers.Lsm.Views.Controls
{
    public class MaterialMatchTemplateSelector : DataTemplateSelector
    {
        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            if (item is BoardStacksMatchStatus)
            {
                var status = (BoardStacksMatchStatus)item;
                var element = container as FrameworkElement;
                if (element != null)
                {
                    switch (status)
                    {
                        case BoardStacksMatchStatus.Match:
                            // TryFindResource returns null instead of throwing when the name is
                            // not found, so a missing resource yields no template.
                            return element.TryFindResource("BoardStackMatchDataTemplate") as DataTemplate;

                        case BoardStacksMatchStatus.ThicknessVariance:
                            return element.TryFindResource("BoardStackMisMatchDataTemplate") as DataTemplate;

                        case BoardStacksMatchStatus.ImpedanceConstraintsMaterialCriticalMismatch:
                            return element.TryFindResource("BoardMaterialCriticalMismatchDataTemplate") as DataTemplate;

                        case BoardStacksMatchStatus.ImpedanceConstraintsMaterialNotCriticalMismatch:
                            return element.TryFindResource("BoardMaterialNotCriticalMismatchDataTemplate") as DataTemplate;
                    }
                }
            }

            // Any other status, a container that is not a FrameworkElement, or an item that is not
            // a BoardStacksMatchStatus falls back to the base selector.
            return base.SelectTemplate(item, container);
        }
    }
}
