// Stand-in for the system-design editor's Melnotro.Designer.SystemDesign.UI.Graphics.LineStyles.LineStyle: a line colour, dash pattern and thickness.
using Melnotro.Designer.SystemDesign.UI.Graphics;

namespace Melnotro.Designer.SystemDesign.UI.Graphics.LineStyles
{
    public class LineStyle
    {
        public ArgbColor Color { get; set; }
        public double[] DashPattern { get; set; }
        public double Thickness { get; set; }
    }
}
