/*
 * Builds a FontNameWrapper for each font family name installed on the machine.
 */
using System.Collections.Generic;
using System.Drawing.Text;
using System.Linq;

namespace Melnotro.Designer.InteractiveProperties.DataModel
{
    /// <summary>The fonts installed on the machine, as property values.</summary>
    public static class FontNameWrapperHelper
    {
        public static IEnumerable<FontNameWrapper> GetInstalledFonts()
        {
            // ToList runs inside the using block, so the lazy Select reads the families before the
            // collection is disposed.
            using (var fonts = new InstalledFontCollection())
                return fonts.Families.Select(family => new FontNameWrapper(family.Name)).ToList();
        }
    }
}
