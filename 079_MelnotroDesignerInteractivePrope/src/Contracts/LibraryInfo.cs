/*
 * Describes a file library, or one table of a database library, as an entry in the "Libraries"
 * group. Equality and hashing use only the library and table names, ignoring case. The path never
 * tells two entries apart.
 */
namespace Melnotro.Designer.InteractiveProperties.Common.Contracts
{
    /// <summary>
    /// A library, or one table of a database library, as a source entry.
    /// </summary>
    public class LibraryInfo : IComponentSource
    {
        public LibraryInfo(string libraryName, string tableName, string path)
        {
            LibraryName = libraryName;
            TableName = tableName;
            Path = path;
        }

        public string LibraryName { get; }

        /// <summary>The database table; null for a file library.</summary>
        public string TableName { get; }

        public string Path { get; }

        /// <summary>
        /// For example, "Parts" with table "Resistors" shows as "Parts - Resistors", and a null or
        /// empty table shows as just "Parts".
        /// </summary>
        public string Name => string.IsNullOrEmpty(TableName) ? LibraryName : LibraryName + " - " + TableName;

        public string GroupName => "Libraries";

        public ComponentSource SourceType => ComponentSource.Library;

        /// <summary>
        /// A null table equals an empty one, and two entries with different paths still compare
        /// equal.
        /// </summary>
        public override bool Equals(object obj) => obj is LibraryInfo other &&
            string.Equals(other.LibraryName, LibraryName, System.StringComparison.OrdinalIgnoreCase) &&
            string.Equals(other.TableName ?? string.Empty, TableName ?? string.Empty, System.StringComparison.OrdinalIgnoreCase);

        public override int GetHashCode() => (LibraryName?.ToUpperInvariant().GetHashCode() ?? 0) ^ (TableName?.ToUpperInvariant().GetHashCode() ?? 0);

        public override string ToString() => Name;
    }
}
