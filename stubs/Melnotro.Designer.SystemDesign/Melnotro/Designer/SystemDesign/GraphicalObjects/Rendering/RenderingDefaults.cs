// Stand-in for the system-design editor's Melnotro.Designer.SystemDesign.GraphicalObjects.Rendering.RenderingDefaults: the grid size and line presets.
using Melnotro.Designer.SystemDesign.UI.Graphics.LineStyles;

namespace Melnotro.Designer.SystemDesign.GraphicalObjects.Rendering
{
    public static class RenderingDefaults
    {
        public const double DefaultGridSize = 10;

        public static class LineStyle
        {
            public static readonly LineDashPatternPreset DashPatternPresetSolid = new LineDashPatternPreset();
            public static readonly LineDashPatternPreset DashPatternPresetDashed = new LineDashPatternPreset(4, 2);
            public static readonly LineDashPatternPreset DashPatternPresetCenter = new LineDashPatternPreset(6, 2, 1, 2);
            public static readonly LineDashPatternPreset DashPatternPresetPhantom = new LineDashPatternPreset(1, 2);
            public static readonly LineThicknessPreset ThicknessPresetThin = new LineThicknessPreset(0.5);
            public static readonly LineThicknessPreset ThicknessPresetNormal = new LineThicknessPreset(1);
            public static readonly LineThicknessPreset ThicknessPresetThick = new LineThicknessPreset(2);
            public static readonly LineThicknessPreset ThicknessPresetThick2 = new LineThicknessPreset(3);
        }
    }
}
