// Stand-in for DevExpress.Utils.AppearanceObject: the colours a DevExpress control is drawn in.
using System.Drawing;

namespace DevExpress.Utils
{
    public class AppearanceObject
    {
        public Color BackColor { get; set; }

        public Color BorderColor { get; set; }
    }
}
