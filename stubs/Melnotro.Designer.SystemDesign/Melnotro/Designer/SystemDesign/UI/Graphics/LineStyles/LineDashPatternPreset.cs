// Stand-in for the system-design editor's Melnotro.Designer.SystemDesign.UI.Graphics.LineStyles.LineDashPatternPreset: a named dash pattern.
namespace Melnotro.Designer.SystemDesign.UI.Graphics.LineStyles
{
    public class LineDashPatternPreset
    {
        public LineDashPatternPreset(params double[] dashPattern)
        {
            DashPattern = dashPattern;
        }

        public double[] DashPattern { get; }
    }
}
