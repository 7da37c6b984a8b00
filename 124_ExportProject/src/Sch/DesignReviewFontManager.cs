/*
 * Caches font details by font id and asks the host font manager only the first time an id is seen.
 */
using System.Collections.Generic;
using ExportProject.Sch.Dto.DrawingObjects;

namespace ExportProject.Sch;

/// <summary>
/// The fonts of the sheet's texts, by font id, read once from the schematic server.
/// </summary>
public class DesignReviewFontManager
{
    private readonly ISch_FontManager fontManager;
    private readonly Dictionary<int, FontDetails> fonts = new Dictionary<int, FontDetails>();

    public DesignReviewFontManager(ISch_FontManager fontManager)
    {
        this.fontManager = fontManager;
    }

    public FontDetails GetFont(int fontId)
    {
        if (!fonts.TryGetValue(fontId, out var font))
        {
            // Defaults used when there is no font manager: size 10, no rotation or styles, Times
            // New Roman. With one, GetFontSpec overwrites them through the refs.
            int size = 10, rotation = 0;
            bool underline = false, italic = false, bold = false, strikeout = false;
            string name = "Times New Roman";
            fontManager?.GetFontSpec(fontId, ref size, ref rotation, ref underline, ref italic, ref bold, ref strikeout, ref name);
            // Only name, size, bold and italic are kept; rotation, underline and strikeout are
            // read and dropped. The result is cached even when the defaults were used.
            fonts[fontId] = font = new FontDetails { Name = name, Size = size, Bold = bold, Italic = italic };
        }
        return font;
    }
}
