// Stand-in for the host's Melnotro.Controls.Wpf.Resources.DynamicExternalResources: images the host's theme supplies; none here.
using System.Windows.Media;

namespace Melnotro.Controls.Wpf.Resources
{
    public static class DynamicExternalResources
    {
        public static ImageSource ServerComponentImage { get; set; }

        public static DrawingImage AfsServerImage { get; set; }
    }
}
