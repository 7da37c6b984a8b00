/*
 * Picks the colour-selector template for a layer row from the container's resources. An
 * ILayerColorSource gets the colour template when its palette is PageColorSet.Color and the grey
 * template for any other palette. Every other item gets the empty template, and a container that
 * is not a FrameworkElement gets none.
 */
using System.Windows;
using System.Windows.Controls;
using Melnotro.Common.Dialogs.PrintPreviewDialog.Models;
using Melnotro.PCB.Dialogs.PrintPreviewDialog.ViewModels.PagesAndLayers;

namespace Melnotro.PCB.Dialogs.PrintPreviewDialog.DataTemplateSelectors
{
    public class LayerColorDataTemplateSelector : DataTemplateSelector
    {
        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            if (!(container is FrameworkElement element))
            {
                return null;
            }

            var layerColorSource = item as ILayerColorSource;
            if (layerColorSource != null)
            {
                return layerColorSource.Palette == PageColorSet.Color
                    ? element.FindResource("ColorLayerColorSelector") as DataTemplate
                    : element.FindResource("GrayLayerColorSelector") as DataTemplate;
            }

            return element.FindResource("EmptyColorSelector") as DataTemplate;
        }
    }
}
