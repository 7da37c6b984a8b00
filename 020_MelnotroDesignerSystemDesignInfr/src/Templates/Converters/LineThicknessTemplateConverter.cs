/*
 * Maps a template line size onto one of the renderer's default line thickness presets.
 */
using Melnotro.Designer.SystemDesign.GraphicalObjects.Rendering;
using Melnotro.Designer.SystemDesign.UI.Graphics.LineStyles;
using Melnotro.Designer.Templates.Primitives;

namespace Melnotro.Designer.SystemDesign.Infrastructure.Mapping.Templates.Converters
{
    public class LineThicknessTemplateConverter
    {
        /// <summary>
        /// Converts template line size value to document line thickness preset
        /// </summary>
        /// <param name="size"></param>
        /// <returns></returns>
        public static LineThicknessPreset Convert(TemplateLineSize size)
        {
            // Each size is shifted one preset up: ZeroSize gives Thin, Small gives Normal, and
            // Large gives Thick2. Any other size falls back to Thick rather than throwing.
            switch (size)
            {
                case TemplateLineSize.ZeroSize:
                    return RenderingDefaults.LineStyle.ThicknessPresetThin;
                case TemplateLineSize.Small:
                    return RenderingDefaults.LineStyle.ThicknessPresetNormal;
                case TemplateLineSize.Large:
                    return RenderingDefaults.LineStyle.ThicknessPresetThick2;
                default:
                    return RenderingDefaults.LineStyle.ThicknessPresetThick;
            }
        }
    }
}
