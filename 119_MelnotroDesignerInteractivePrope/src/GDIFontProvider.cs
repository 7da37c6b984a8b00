/*
 * Lists the names of installed GDI font families, optionally keeping only those that a predicate
 * supplied by the caller accepts.
 */
using System;
using System.Drawing.Text;
using System.Linq;

using Melnotro.Controls.Wpf;

namespace Melnotro.Designer.InteractiveProperties.Server
{
    public class GDIFontProvider : IGDIFontProvider
    {
        public string[] GetFontFamilyNames()
        {
            var fontCollection = new InstalledFontCollection();
            return fontCollection.Families.Select(font => font.Name).ToArray();
        }
                
        /// <summary>
        /// Calls the unfiltered overload, so each call reads the installed fonts again before
        /// filtering them.
        /// </summary>
        public string[] GetFontFamilyNames(Predicate<string?> filter)
        {
            return GetFontFamilyNames().Where(familyName => filter(familyName)).ToArray();
        }
    }
}
