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

        /// <summary>
        /// The identifier a component keeps for its library: "*" for any library, the full path or
        /// the file name as the kind says, with the database table after a "|" when there is one.
        /// For example, a full path "C:\Libs\R.DbLib" with table "Resistors" gives
        /// "C:\Libs\R.DbLib|Resistors".
        /// </summary>
        public static string CalculateLibraryIdentifier(TLibIdentifierKind kind, string libraryPath, string tableName)
        {
            string identifier;
            switch (kind)
            {
                case TLibIdentifierKind.eLI_Any:
                    identifier = "*";
                    break;
                case TLibIdentifierKind.eIdIsDiskFilename:
                    identifier = Path.GetFileName(libraryPath ?? string.Empty);
                    break;
                default:
                    identifier = libraryPath ?? string.Empty;
                    break;
            }
            return string.IsNullOrEmpty(tableName) ? identifier : identifier + "|" + tableName;
        }
    }
}
