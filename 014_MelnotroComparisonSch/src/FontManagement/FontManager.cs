/*
 * Caches font specs from the schematic font manager by font id. Each id is queried once; later
 * calls return the stored Font, or null when the spec had no size.
 */
using System.Collections.Generic;
using Rt_Schematic;

namespace Melnotro.Comparison.Sch.FontManagement
{
    internal class FontManager
    {
        private readonly ISch_FontManager schFontManager;
        private readonly Dictionary<int, Font> fonts = new Dictionary<int, Font>();

        public FontManager(ISch_FontManager schFontManager)
        {
            this.schFontManager = schFontManager;
        }

        public Font GetFont(int fontId)
        {
            Font font;
            if (fonts.TryGetValue(fontId, out font))
            {
                return font;
            }

            // The -1 size is a marker: if GetFontSpec leaves it unchanged, no spec was found and
            // font stays null.
            var iSize = -1;
            var iRotation = -1;
            var bUnderline = false;
            var bItalic = false;
            var bBold = false;
            var bStrikeout = false;
            string strFontName = null;

            schFontManager.GetFontSpec(fontId, ref iSize, ref iRotation, ref bUnderline, ref bItalic, ref bBold, ref bStrikeout, ref strFontName);
            if (iSize != -1)
            {
                font = new Font { Size = iSize, Rotation = iRotation, Underline = bUnderline, Italic = bItalic, Bold = bBold, Strikeout = bStrikeout, FontName = strFontName };
            }
            
            // A null result is cached as well, so later calls for that id return null without
            // asking again. Add cannot hit a duplicate key, because it runs only after TryGetValue
            // finds no entry.
            fonts.Add(fontId, font);
            return font;
        }
    }
}
