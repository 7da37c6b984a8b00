// Stand-in for the host WPF control library's Melnotro.Controls.Wpf.ILayerSelectorItem: an entry of a layer selector, shown with its layer colour.
using System.Windows.Media;

namespace Melnotro.Controls.Wpf
{
    public interface ILayerSelectorItem
    {
        Brush Color { get; }
    }
}
