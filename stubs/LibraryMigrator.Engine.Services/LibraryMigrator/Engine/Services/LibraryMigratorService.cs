// Stand-in for the library migration engine's service LibraryMigrator.Engine.Services.LibraryMigratorService: the engine is not rebuilt;
// it holds the source libraries and writes and reads them as an XML configuration.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using LibraryMigrator.Contracts.Interfaces;
using LibraryMigrator.Engine.Interfaces;

namespace LibraryMigrator.Engine.Services
{
    public class LibraryMigratorService : ILibraryMigratorService
    {
        private readonly List<LibraryConfiguration> libraries = new List<LibraryConfiguration>();

        public IReadOnlyList<ILibraryMigratorEntity> Libraries => libraries;

        /// <summary>A library already held is returned again, not added twice.</summary>
        public ILibraryMigratorEntity AddLibrary(string libraryPath)
        {
            var fullPath = Path.GetFullPath(libraryPath);
            var library = libraries.FirstOrDefault(l => l.LibraryPath == fullPath);
            if (library == null)
            {
                library = new LibraryConfiguration(fullPath);
                libraries.Add(library);
            }

            return library;
        }

        public void ExportConfiguration(string fileName)
        {
            new XDocument(new XElement("LibraryMigratorConfiguration",
                libraries.Select(l => new XElement("Library", new XAttribute("Path", l.LibraryPath))))).Save(fileName);
        }

        /// <summary>The imported configuration replaces the libraries held.</summary>
        public void ImportConfiguration(string fileName)
        {
            var paths = XDocument.Load(fileName).Root.Elements("Library").Select(e => (string)e.Attribute("Path")).ToList();
            libraries.Clear();
            paths.ForEach(path => AddLibrary(path));
        }
    }
}
