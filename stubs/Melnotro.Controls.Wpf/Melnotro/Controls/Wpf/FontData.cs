// Stand-in for the host WPF control library's Melnotro.Controls.Wpf.FontData: the value the font editor edits.
using System.Windows.Media;

namespace Melnotro.Controls.Wpf
{
    public class FontData
    {
        public FontFamily FontFamily { get; set; }
        public double Size { get; set; }
        public FontEditorStyle Style { get; set; }
        public Brush TextColor { get; set; }
        public int Rotation { get; set; }
    }
}
