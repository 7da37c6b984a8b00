/*
 * Holds the fixed name, path, kind and sub-library of one library entry, all set once in the
 * constructor and read-only afterwards.
 */
using RT_IntegratedLibrary;

namespace SimModel.Models
{
    /// <summary>
    /// An installed library; a composite library gives one per sub-library.
    /// </summary>
    public class LibraryModel
    {
        public LibraryModel(string name, string path, TLibraryType kind, string subLibraryName)
        {
            Name = name;
            Path = path;
            Kind = kind;
            SubLibraryName = subLibraryName;
        }

        public string Name { get; }

        public string Path { get; }

        public TLibraryType Kind { get; }

        public string SubLibraryName { get; }

        /// <summary>
        /// Joins name and sub-library with a colon, so "Lib" with sub-library "A" gives "Lib:A";
        /// with a null or empty sub-library the name alone is used.
        /// </summary>
        public string LibraryIdentifier => string.IsNullOrEmpty(SubLibraryName) ? Name : Name + ":" + SubLibraryName;
    }
}
