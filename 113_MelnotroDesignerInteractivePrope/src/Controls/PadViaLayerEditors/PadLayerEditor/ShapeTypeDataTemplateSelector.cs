/*
 * Picks a template from the DataContext of the ContentPresenter's parent element rather than from
 * the item passed in.
 */
using System.Windows;
using System.Windows.Controls;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.Wrappers;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.Controls.PadViaLayerEditors.PadLayerEditor;

public class ShapeTypeDataTemplateSelector : System.Windows.Controls.DataTemplateSelector
{
    public DataTemplate HoleDataTemplate { get; set; }

    public DataTemplate ExpansionDataTemplate { get; set; }

    public DataTemplate ShapeDataTemplate { get; set; }

    public override DataTemplate SelectTemplate(object item, DependencyObject container)
    {
        // Returns null when the container is not a ContentPresenter, its parent is not a
        // FrameworkElement, or that DataContext is not an IPcbPadLayerWrapper.
        if ((container as ContentPresenter)?.Parent is not FrameworkElement { DataContext: IPcbPadLayerWrapper dataItem })
        {
            return null;
        }

        // Arms are tested top to bottom, so an object that matches more than one type gets the
        // first arm's template.
        return dataItem switch
        {
            PcbExpansionLayerSizeAndShapeWrapper => ExpansionDataTemplate,
            PcbLayerSizeAndShapeWrapperBase => ShapeDataTemplate,
            PcbHoleSizeAndShapeWrapper => HoleDataTemplate,
            _ => null
        };
    }
}
