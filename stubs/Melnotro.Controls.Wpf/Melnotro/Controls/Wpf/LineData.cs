// Stand-in for the host WPF control library's Melnotro.Controls.Wpf.LineData: the value the line style editor edits.
using System.Windows.Media;

namespace Melnotro.Controls.Wpf
{
    public class LineData
    {
        public Brush Color { get; set; }
        public int DashPatternId { get; set; }
        public int ThicknessId { get; set; }
        public double[] DashPattern { get; set; }
        public double Thickness { get; set; }
    }
}
