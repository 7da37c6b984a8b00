using Melnotro.Designer.InteractiveProperties.Common.Contracts;
using Melnotro.Edp.UI.Wrappers.SCH;
using RT_IntegratedLibrary;

namespace Melnotro.Designer.InteractiveProperties.Providers.SCH.Views
{
    /// <summary>
    /// The library half of the "Source" choice: the library the selected components were placed
    /// from, and the libraries the host has loaded that they can be re-linked to.
    /// </summary>
    public class LibrarySourceViewModel
    {
        private readonly ISchComponentData source;

        public LibrarySourceViewModel(ISchComponentData source)
        {
            this.source = source;
        }

        /// <summary>
        /// The library the components come from; null when they name none.
        /// </summary>
        public LibraryInfo GetLibraryInfo()
        {
            var libraryName = source?.SourceLibraryName;
            if (string.IsNullOrEmpty(libraryName))
            {
                return null;
            }

            return new LibraryInfo(libraryName, source.DatabaseTableName, source.LibraryPath);
        }

        /// <summary>
        /// The host's libraries: one entry for a file library, one for each table of a database
        /// library. Footprint and outdated transferred libraries hold no components to re-link to.
        /// </summary>
        public IEnumerable<LibraryInfo> GetLibraries()
        {
            var libraries = new List<LibraryInfo>();
            var reader = EDP.Utils.LoadIntegratedLibraryManager()?.GetDataReader();
            if (reader == null)
            {
                return libraries;
            }

            for (var index = 0; index < reader.Count(); index++)
            {
                var library = reader.Get(index);
                var kind = library?.Kind();
                if (library == null || kind == TLibraryType.Footprint || kind == TLibraryType.eLibraryTypeTransferredOutdated)
                {
                    continue;
                }

                if (kind == TLibraryType.eLibraryTypeComposit)
                {
                    libraries.AddRange(library.SubLibraryList().OfType<ISubLibraryData>().Select(table => new LibraryInfo(library.Name(), table.Name(), library.FilePath())));
                }
                else
                {
                    libraries.Add(new LibraryInfo(library.Name(), null, library.FilePath()));
                }
            }

            return libraries;
        }
    }
}
