using System.IO;
using RT_Library;

namespace Melnotro.Sch.Base.EdpUtils
{
    public static class RtLibraryExt
    {
        /// <summary>
        /// What a library identifier names: any library when empty or "*", a full path when rooted,
        /// else a file name on disk.
        /// </summary>
        public static TLibIdentifierKind GetLibIdentifierKindFromIdentifier(this string identifier)
        {
            if (string.IsNullOrEmpty(identifier) || identifier == "*")
            {
                return TLibIdentifierKind.eLI_Any;
            }
            return Path.IsPathRooted(identifier) ? TLibIdentifierKind.eLI_FullPath : TLibIdentifierKind.eIdIsDiskFilename;
        }
    }
}
