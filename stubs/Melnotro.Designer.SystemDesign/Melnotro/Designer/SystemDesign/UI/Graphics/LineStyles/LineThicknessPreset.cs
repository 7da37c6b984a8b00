// Stand-in for the system-design editor's Melnotro.Designer.SystemDesign.UI.Graphics.LineStyles.LineThicknessPreset: a named line thickness.
namespace Melnotro.Designer.SystemDesign.UI.Graphics.LineStyles
{
    public class LineThicknessPreset
    {
        public LineThicknessPreset(double thickness)
        {
            Thickness = thickness;
        }

        public double Thickness { get; }
    }
}
