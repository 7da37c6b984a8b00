/*
 * Wraps a PCB layer object for a layer selector. It keeps the layer's V7 ID as the model, the
 * caller's display name, and a WPF brush built once at construction from that layer's PCB color.
 */
using System.Windows.Media;
using Melnotro.Controls.Wpf;
using Melnotro.Designer.InteractiveProperties.Common;
using Melnotro.Edp.Classes;
using Basic;
using RT_PCB;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.ViewModels.Layer;

internal class LayerItemViewModel : NotifyPropertyChangedBase, ILayerSelectorItem
{
    public LayerItemViewModel(IPCB_LayerObject layer, string displayName)
    {
        Name = displayName;

        Model = layer.V7_LayerID();

        Color = new SolidColorBrush(ColorUtils.PcbColorToColor(Model.LayerColor()));
    }

    public TV7_Layer Model { get; }

    public string Name { get; }

    public Brush Color { get; }

    public override string ToString()
    {
        return Name;
    }
}
