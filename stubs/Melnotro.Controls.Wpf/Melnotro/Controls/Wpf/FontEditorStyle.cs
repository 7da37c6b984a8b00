// Stand-in for the host WPF control library's Melnotro.Controls.Wpf.FontEditorStyle: the font editor's style flags.
using System;

namespace Melnotro.Controls.Wpf
{
    [Flags]
    public enum FontEditorStyle
    {
        Regular = 0,
        Bold = 1,
        Italic = 2,
        Underline = 4,
        Strikeout = 8
    }
}
