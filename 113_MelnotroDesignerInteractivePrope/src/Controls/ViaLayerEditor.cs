/*
 * Same row expansion as LayerEditor; only the default style key changes, so via layers get their
 * own theme template.
 */
using System.Windows;
using System.Windows.Controls;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.Controls;

[TemplatePart(Name = PartPresenterLayersName, Type = typeof(DataGrid))]
public class ViaLayerEditor : LayerEditor
{
    static ViaLayerEditor()
    {
        DefaultStyleKeyProperty.OverrideMetadata(typeof(ViaLayerEditor),
            new FrameworkPropertyMetadata(typeof(ViaLayerEditor)));
    }
}
