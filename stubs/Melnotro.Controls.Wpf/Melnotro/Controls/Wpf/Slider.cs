// Stand-in for the host WPF control library's Melnotro.Controls.Wpf.Slider: the plain WPF Slider.
namespace Melnotro.Controls.Wpf
{
    public class Slider : System.Windows.Controls.Slider
    {
    }
}
