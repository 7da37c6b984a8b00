// Stand-in for the host's Melnotro.Controls.Wpf.IGDIFontProvider: lists the installed font families for the font editors.
using System;

namespace Melnotro.Controls.Wpf
{
    public interface IGDIFontProvider
    {
        string[] GetFontFamilyNames();

        string[] GetFontFamilyNames(Predicate<string> filter);
    }
}
