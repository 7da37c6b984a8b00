// Stand-in for the host's Melnotro.Controls.Custom.DpiUtils: the scale of a control's screen against 96 DPI.
using System.Windows.Forms;

namespace Melnotro.Controls.Custom
{
    public static class DpiUtils
    {
        public static double GetMultiplyScaleIndex(Control control)
        {
            using (var graphics = control.CreateGraphics())
            {
                return graphics.DpiX / 96.0;
            }
        }
    }
}
