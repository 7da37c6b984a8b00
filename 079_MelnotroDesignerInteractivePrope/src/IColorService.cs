using System.Windows.Media;

namespace Melnotro.Designer.InteractiveProperties.Common
{
    /// <summary>
    /// Turns the host's board colours into WPF colours.
    /// </summary>
    public interface IColorService
    {
        Color PcbColorToColor(int pcbColor);

        Color PcbColorToColor(uint pcbColor);
    }
}
