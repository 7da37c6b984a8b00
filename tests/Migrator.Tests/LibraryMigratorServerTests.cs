/*
 * Checks the library migrator server. It loads the module from its assembly with its three
 * commands and checks the advanced migration view model's library selection. A configuration
 * exported from one document view model is imported into another through a file. FileChoice
 * returns FileName from every open or save prompt, so with a null FileName an import does nothing,
 * as a cancelled choice would.
 */
using System;
using System.IO;
using System.Linq;
using DXP;
using Host;
using LibraryMigrator.Contracts;
using LibraryMigrator.Engine;
using LibraryMigrator.Engine.Services;
using LibraryMigrator.Server;
using LibraryMigrator.Server.Services.Interfaces;
using LibraryMigrator.Server.ViewModels.AdvancedMigration;
using LibraryMigrator.Server.ViewModels.AdvancedMigration.Sources;
using RT_ClientServerInterface;
using Xunit;

namespace Migrator.Tests
{
    public class LibraryMigratorServerTests
    {
        private class FileChoice : IInteractionService
        {
            public string FileName { get; set; }

            public string AskSaveFileName(string filter) => FileName;

            public string AskOpenFileName(string filter) => FileName;
        }

        /// <summary>
        /// Joined as the document container's registrations join it (that container's wiring names WPF views, which
        /// Mono can't load).
        /// </summary>
        private static AdvancedMigrationViewModel DocumentViewModel(FileChoice fileChoice) =>
            new AdvancedMigrationViewModel(new LibraryMigratorService(), fileChoice, migrator => new BrowseSourceLibrariesViewModel(migrator, null, null));

        [Fact]
        public void HostLoadsModuleWithItsCommands()
        {
            // PluginHost loads the module assembly from the output folder by file name.
            var host = new PluginHost();
            var module = (ServerModule)host.Load(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "123_LibraryMigrator.dll"));

            Assert.Equal("LibraryMigrator", module.ModuleName);
            // Command names are sorted before comparing, so the launcher's own order does not
            // matter.
            Assert.Equal(new[] { "ExportConfiguration", "ImportConfiguration", "MigrateLibraryList" }, module.CommandLauncher.CommandNames.OrderBy(n => n));
            // Without a migrator view the configuration commands do nothing.
            Assert.Equal(string.Empty, host.Run("LibraryMigrator:ExportConfiguration"));
        }

        [Fact]
        public void AddedLibrariesBecomeTheSelectionAndNoSelectionIsTheEmptyConfiguration()
        {
            // With no libraries, the selection is a single EmptyConfiguration and export is
            // unavailable.
            var viewModel = DocumentViewModel(new FileChoice());
            Assert.IsType<EmptyConfiguration>(Assert.Single(viewModel.GetSelectedLibraries()));
            Assert.False(viewModel.CanExportConfiguration);

            var selectionChanges = 0;
            viewModel.LibrarySelectionChanged += (s, e) => selectionChanges++;
            viewModel.AddLibraries(new[] { "a.SchLib", "b.PcbLib" });
            // Adding a library that is already present still leaves two libraries, yet
            // LibrarySelectionChanged is raised once per AddLibraries call.
            viewModel.AddLibraries(new[] { "a.SchLib" });

            Assert.Equal(2, selectionChanges);
            Assert.Equal(2, viewModel.Browse.Libraries.Count);
            // After adding, the single selected item carries the Library entity id.
            Assert.Equal(LibraryMigratorEntityId.Library, Assert.Single(viewModel.GetSelectedLibraries()).ObjectId);
            Assert.True(viewModel.CanExportConfiguration);
        }

        [Fact]
        public void ExportedConfigurationImportsIntoAnotherDocument()
        {
            // Both view models share one FileChoice pointing at a temporary file, so export and
            // import use the same path.
            var fileChoice = new FileChoice { FileName = Path.GetTempFileName() };
            var source = DocumentViewModel(fileChoice);
            source.AddLibraries(new[] { "a.SchLib", "b.PcbLib" });
            source.ExportConfiguration();

            var target = DocumentViewModel(fileChoice);
            var refreshed = 0;
            target.DataRefreshed += (s, e) => refreshed++;
            target.ImportConfiguration();

            Assert.Equal(1, refreshed);
            // Imported paths come back as full paths, resolved against the current directory from
            // the relative names given to the source.
            Assert.Equal(
                new[] { Path.GetFullPath("a.SchLib"), Path.GetFullPath("b.PcbLib") },
                target.Browse.Libraries.Cast<LibraryConfiguration>().Select(l => l.LibraryPath));

            var exported = fileChoice.FileName;
            // With no file chosen, import leaves the data as it is and raises no DataRefreshed.
            fileChoice.FileName = null;
            target.ImportConfiguration();
            Assert.Equal(1, refreshed);
            File.Delete(exported);
        }

        [Fact]
        public void DisposingContainerOfUnknownDocumentThrows()
        {
            var manager = new ContainerManager();
            // A document the manager never created a container for is rejected with
            // ArgumentException.
            Assert.Throws<ArgumentException>(() => manager.DisposeDocumentContainer(Interop.HostObject.Create<IServerDocument>()));
        }
    }
}
