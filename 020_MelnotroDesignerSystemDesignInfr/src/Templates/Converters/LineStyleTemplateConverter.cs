/*
 * Maps a template line style onto one of the renderer's default dash pattern presets.
 */
using Melnotro.Designer.SystemDesign.GraphicalObjects.Rendering;
using Melnotro.Designer.SystemDesign.UI.Graphics.LineStyles;
using Melnotro.Designer.Templates.Primitives;

namespace Melnotro.Designer.SystemDesign.Infrastructure.Mapping.Templates.Converters
{
    public class LineStyleTemplateConverter
    {
        /// <summary>
        /// Converts template line style value to document dash pattern preset
        /// </summary>
        /// <param name="style"></param>
        /// <returns></returns>
        public static LineDashPatternPreset Convert(TemplateLineStyle style)
        {
            // DashDotted maps to the Center preset and Dotted to the Phantom preset. Any value not
            // listed here, including values added to TemplateLineStyle later, falls back to the
            // solid preset instead of failing.
            switch (style)
            {
                case TemplateLineStyle.DashDotted:
                    return RenderingDefaults.LineStyle.DashPatternPresetCenter;
                case TemplateLineStyle.Dashed:
                    return RenderingDefaults.LineStyle.DashPatternPresetDashed;
                case TemplateLineStyle.Dotted:
                    return RenderingDefaults.LineStyle.DashPatternPresetPhantom;
                default:
                    return RenderingDefaults.LineStyle.DashPatternPresetSolid;
            }
        }
    }
}
