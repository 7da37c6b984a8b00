/*
 * Tests the library migrator's view side: the toolbar from the view provider, shared mapping rows
 * across libraries, and the component-type tree. The toolbar and a LibraryConfigurationViewModel
 * built on the same EventAggregator cooperate, so setting the view model's data objects changes
 * what the toolbar's reset command can do. Libraries come from the Library helper, which records
 * each reset by library name.
 */
using System.Collections.Generic;
using System.Linq;
using Interop;
using InteractiveProperties.LibraryMigrator.DataModel;
using InteractiveProperties.LibraryMigrator.DataModel.Interfaces;
using InteractiveProperties.LibraryMigrator.View;
using InteractiveProperties.LibraryMigrator.View.ViewModels;
using LibraryMigrator.Contracts;
using LibraryMigrator.Contracts.Interfaces;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.DataModel;
using Melnotro.Designer.InteractiveProperties.Providers.LM.Views;
using RT_ClientServerInterface;
using Xunit;

namespace IppProviders.Tests
{
    public class LibraryMigratorViewTests
    {
        /// <summary>
        /// The name tells the two kinds apart, and ResetToDefault appends the library's name to
        /// resets so the test can see which libraries were reset.
        /// </summary>
        private static ILibraryConfiguration Library(bool canReset, List<string> resets, params ParameterMapping[] mappings)
        {
            var library = HostObject.Create<ILibraryConfiguration>();
            HostObject.Answer(library, "ObjectId", LibraryMigratorEntityId.Library);
            HostObject.Answer(library, "Name", canReset ? "Resettable.IntLib" : "Fixed.IntLib");
            HostObject.Answer(library, "CanResetToDefault", canReset);
            HostObject.Answer(library, "ResetToDefault", a => { resets.Add(library.Name); return null; });
            HostObject.Answer(library, "MigrationDirectoryService", HostObject.Create<IMigrationDirectoryService>());
            HostObject.Answer(library, "ParameterMappingList", mappings.ToList());
            HostObject.Answer(library, "PartChoiceMappingList", new List<PartChoiceMapping>());
            HostObject.Answer(library, "ViolationConfigList", new List<LibraryMigrator.Contracts.Violations.ViolationSettingsBase>());
            return library;
        }

        [Fact]
        public void ToolBarResetsTheLibrariesThatCanBeReset()
        {
            // The view provider and the view model below share this aggregator, and the toolbar's
            // command state follows the view model's data objects.
            var eventAggregator = new EventAggregator();
            // The view plug-in's configurator registers this provider; its assembly's WPF controls don't load under Mono.
            ILibraryMigratorViewProvider viewProvider = new LibraryMigratorViewProvider(eventAggregator);

            var document = HostObject.Create<IServerDocument>();
            HostObject.Answer(document, "GetKind", "LibraryMigrator");
            // A toolbar is given only for a document whose kind is LibraryMigrator; a document
            // without that kind gets null.
            var toolBar = Assert.IsType<LibraryMigratorToolBarViewModel>(viewProvider.GetToolBar(document));
            Assert.Null(viewProvider.GetToolBar(HostObject.Create<IServerDocument>()));

            var resets = new List<string>();
            var viewModel = new LibraryConfigurationViewModel(eventAggregator, null);
            viewModel.Initialize();
            // Before any data objects are set, the reset command cannot run.
            Assert.False(toolBar.ResetToDefaultCommand.CanExecute(null));

            ((IViewModel)viewModel).DataObjects = new[] { Library(true, resets), Library(false, resets) }
                .Select(l => new LibraryConfigurationDataObject(l, null)).ToList();
            // One library that can be reset is enough to enable the command.
            Assert.True(toolBar.ResetToDefaultCommand.CanExecute(null));
            toolBar.ResetToDefaultCommand.Execute(null);

            // Running it resets only the library whose CanResetToDefault is true.
            Assert.Equal(new[] { "Resettable.IntLib" }, resets);
        }

        /// <summary>
        /// Each call gets its own aggregator, and Initialize is not called.
        /// </summary>
        private static LibraryConfigurationViewModel ViewModelOf(params ILibraryConfiguration[] libraries)
        {
            var viewModel = new LibraryConfigurationViewModel(new EventAggregator(), null);
            ((IViewModel)viewModel).DataObjects = libraries.Select(l => new LibraryConfigurationDataObject(l, null)).ToList();
            return viewModel;
        }

        [Fact]
        public void MappingRowsOfSeveralLibrariesAreTheMappingsTheyShare()
        {
            var first = new ParameterMapping { ServerParameter = "Value", SourceParameter = "Val", Type = "Text" };
            // This mapping differs from the first only in letter case, so the two count as one
            // shared row, while the Tolerance mapping, held by the first library alone, gets no
            // row.
            var second = new ParameterMapping { ServerParameter = "value", SourceParameter = "VAL", Type = "Text" };
            var resets = new List<string>();
            var viewModel = ViewModelOf(
                Library(false, resets, first, new ParameterMapping { ServerParameter = "Tolerance", SourceParameter = "Tol" }),
                Library(false, resets, second));

            var row = Assert.Single(viewModel.ParameterMappingVm.Items);
            // Editing the shared row writes the value to the mapping in each library.
            row.SourceParameter = "Nominal";

            Assert.Equal(new[] { "Nominal", "Nominal" }, new[] { first.SourceParameter, second.SourceParameter });
        }

        [Fact]
        public void ServerComponentTypesAreBrowsedAsATreeOfPaths()
        {
            var directory = HostObject.Create<IMigrationDirectoryService>();
            // A two-level tree: Passive with a single Resistor child.
            HostObject.Answer(directory, "GetAvailableComponentTypeList", new List<ComponentTypeTreeItem>
            {
                new ComponentTypeTreeItem { Name = "Passive", Children = { new ComponentTypeTreeItem { Name = "Resistor" } } }
            });
            var library = Library(false, new List<string>());
            HostObject.Answer(library, "MigrationDirectoryService", directory);

            var type = Assert.Single(ViewModelOf(library).ComponentTypeSource);

            Assert.Equal("Passive", type.Value.Value);
            // A child's value is the full path joined with a backslash, Passive\Resistor.
            Assert.Equal(@"Passive\Resistor", Assert.Single(type.Children).Value.Value);
            // Hrid holds only the node's own name.
            Assert.Equal("Resistor", type.Children[0].Hrid);
        }
    }
}
