// Stand-in for the system-design editor's Melnotro.Designer.SystemDesign.UI.Graphics.LineStyles.ArrowStyle: an arrow head.
namespace Melnotro.Designer.SystemDesign.UI.Graphics.LineStyles
{
    public class ArrowStyle
    {
        public double Size { get; set; }
    }
}
