/*
 * Turns a library source enum value into a short label such as "Vault" using a fixed lookup, and
 * falls back to the enum's ToString for any value not listed.
 */
using RT_Library;
using System.Collections.Generic;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel
{
    public static class LibrarySourceExtension
    {
        private static readonly Dictionary<TLibrarySource, string> SourceNames =
            new Dictionary<TLibrarySource, string>
            {
                { TLibrarySource.LBRS_UNDEFINED, "Undefined" },
                { TLibrarySource.LBRS_FILE, "File" },
                { TLibrarySource.LBRS_VAULT, "Vault" }
            };

        public static string LibrarySourceToString(this TLibrarySource value)
        {
            return SourceNames.TryGetValue(value, out var name) ? name : value.ToString();
        }
    }
}
