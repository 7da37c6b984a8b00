/*
 * Picks a tree row template by the item's runtime type, looking up a named resource through the
 * container. The type checks run in order, so an item matching more than one gets the first
 * template. A container that is not a FrameworkElement gets no template.
 */
using System.Windows;
using System.Windows.Controls;
using Melnotro.PCB.Dialogs.PrintPreviewDialog.Controls.TreeListViews;
using Melnotro.PCB.Dialogs.PrintPreviewDialog.ViewModels.PagesAndLayers;

namespace Melnotro.PCB.Dialogs.PrintPreviewDialog.DataTemplateSelectors
{
    public class TreeViewNodeTemplateSelector : DataTemplateSelector
    {
        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            var frameworkElement = container as FrameworkElement;
            if (frameworkElement == null)
            {
                return null;
            }

            if (item is GroupPageLayerViewModel)
            {
                return frameworkElement.FindResource("GroupPageLayerNodeTemplate") as DataTemplate;
            }

            if (item is LayerStackGroupTreeAdapter)
            {
                return frameworkElement.FindResource("LayerStackCollectionNodeTemplate") as DataTemplate;
            }

            if (item is LayerCollectionTreeAdapter)
            {
                return frameworkElement.FindResource("LayerCollectionTreeNodeTemplate") as DataTemplate;
            }

            if (item is LayersTreeListHeader)
            {
                return frameworkElement.FindResource("LayersTreeListHeaderNodeTemplate") as DataTemplate;
            }

            // Any other item type is left to the default DataTemplateSelector behaviour.
            return base.SelectTemplate(item, container);
        }
    }
}
