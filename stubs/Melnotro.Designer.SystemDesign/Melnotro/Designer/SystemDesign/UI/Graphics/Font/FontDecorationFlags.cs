// Stand-in for the system-design editor's Melnotro.Designer.SystemDesign.UI.Graphics.Font.FontDecorationFlags.
using System;

namespace Melnotro.Designer.SystemDesign.UI.Graphics.Font
{
    [Flags]
    public enum FontDecorationFlags
    {
        None = 0,
        Bold = 1,
        Italic = 2,
        Underline = 4,
        StrikeOut = 8
    }
}
