/*
 * Checks how a harness cable's library source is resolved against the host's libraries.
 * HostLibraries builds a reader over records made by Library and installs it as the process-wide
 * integrated library server for a single GetLibraries call, then puts the previous server back.
 * The tests compare that list with the entry a cable's own fields resolve to.
 */
using System.Collections.Generic;
using System.Linq;
using Interop;
using Melnotro.Designer.InteractiveProperties.Common.Contracts;
using Melnotro.Designer.InteractiveProperties.Providers.SCH.Views;
using Melnotro.Edp.UI.Wrappers.SCH;
using RT_IntegratedLibrary;
using Xunit;

namespace HarnessProperties.Tests
{
    /// <summary>
    /// The library half of a harness cable's "Source" choice: the cable's own library and the
    /// host's libraries it can be re-linked to.
    /// </summary>
    [Collection("HostLibraries")]
    public class HarnessLibrarySourceTests
    {
        /// <summary>
        /// Settable implementation of the component data the view model reads; each test fills only
        /// the fields its case needs and the rest stay null.
        /// </summary>
        private class Cable : ISchComponentData
        {
            public string LibraryIdentifier { get; set; }
            public string LibraryPath { get; set; }
            public string SourceLibraryName { get; set; }
            public string DesignItemId { get; set; }
            public string DatabaseTableName { get; set; }
            public string VaultGUID { get; set; }
            public string RevisionGUID { get; set; }
        }

        /// <summary>
        /// Builds a library record whose file path is "/libs/" plus its name, with one sub-library
        /// per table name; no table names give a library with no sub-libraries.
        /// </summary>
        private static ILibraryData Library(string name, TLibraryType kind, params string[] tables)
        {
            var library = HostObject.Create<ILibraryData>();
            HostObject.Answer(library, "Name", name);
            HostObject.Answer(library, "FilePath", "/libs/" + name);
            HostObject.Answer(library, "Kind", kind);
            var subLibraries = tables.Select(table =>
            {
                var subLibrary = HostObject.Create<ISubLibraryData>();
                HostObject.Answer(subLibrary, "Name", table);
                return subLibrary;
            }).ToList();
            var list = HostObject.Create<ISubLibraryDataList>();
            // Answered with a function, so every enumeration gets a fresh enumerator rather than
            // one already run to its end.
            HostObject.Answer(list, "GetEnumerator", a => subLibraries.GetEnumerator());
            HostObject.Answer(library, "SubLibraryList", list);
            return library;
        }

        private static List<LibraryInfo> HostLibraries(params ILibraryData[] libraries)
        {
            var reader = HostObject.Create<ILibraryDataReader>();
            HostObject.Answer(reader, "Count", libraries.Length);
            // The reader returns the library at the index given as the call's first argument.
            HostObject.Answer(reader, "Get", a => libraries[(int)a[0]]);
            var manager = HostObject.Create<IIntegratedLibraryManager>();
            HostObject.Answer(manager, "GetDataReader", reader);
            var server = IntegratedLibrary.GlobalVars.IntegratedLibraryServer;
            // The server is a process-wide global, so the finally block restores it even when the
            // view model throws; the "HostLibraries" collection makes xUnit run the tests in it
            // one at a time.
            IntegratedLibrary.GlobalVars.IntegratedLibraryServer = manager;
            try
            {
                return new LibrarySourceViewModel(new Cable()).GetLibraries().ToList();
            }
            finally
            {
                IntegratedLibrary.GlobalVars.IntegratedLibraryServer = server;
            }
        }

        [Fact]
        public void CablePlacedFromADatabaseTableFindsThatTableAmongTheHostLibraries()
        {
            var libraries = HostLibraries(
                Library("Cables.IntLib", TLibraryType.eLibraryTypeIntegrated),
                Library("Harness.DbLib", TLibraryType.eLibraryTypeComposit, "Cables", "Shields"));
            var cable = new Cable { SourceLibraryName = "harness.dblib", DatabaseTableName = "Shields", LibraryPath = "/libs/Harness.DbLib" };

            var own = new LibrarySourceViewModel(cable).GetLibraryInfo();

            // The composite library is listed once per table as "name - table", while the
            // integrated one, having no tables, appears once under its own name.
            Assert.Equal(new[] { "Cables.IntLib", "Harness.DbLib - Cables", "Harness.DbLib - Shields" }, libraries.Select(l => l.Name));
            // The cable's own entry, built from a lower-cased library name, a table and a path, is
            // the third item; IndexOf finds it through LibraryInfo's equality.
            Assert.Equal(2, libraries.IndexOf(own));
            Assert.Equal(ComponentSource.Library, own.SourceType);
        }

        [Fact]
        public void FootprintAndOutdatedLibrariesAreNoSourceToRelinkTo()
        {
            var libraries = HostLibraries(
                Library("Footprints.PcbLib", TLibraryType.Footprint),
                Library("Old.IntLib", TLibraryType.eLibraryTypeTransferredOutdated),
                Library("Cables.IntLib", TLibraryType.eLibraryTypeIntegrated));

            // Footprint and outdated libraries are dropped, leaving only the integrated one.
            Assert.Equal(new[] { "Cables.IntLib" }, libraries.Select(l => l.Name));
            // An integrated library carries no table name.
            Assert.Null(libraries[0].TableName);
        }

        [Fact]
        public void CableThatNamesNoLibraryHasNoLibrarySource()
        {
            // A path alone, with no source library name, resolves to no library.
            Assert.Null(new LibrarySourceViewModel(new Cable { LibraryPath = "/libs/Cables.IntLib" }).GetLibraryInfo());
        }
    }
}
