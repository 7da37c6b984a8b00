/*
 * Tests the component sync configuration view models. These are the table selector of a database
 * data source, the table property editors, part choice and price break mappings, and part tables.
 * Tests that need a real database take their ODBC connection string from COMPONENTSYNC_ODBC or a
 * local default and create their tables through Execute. The other tests use only configuration
 * objects and column names. TableObject is the shared setup: it adds a data source named after the
 * table, maps the table's columns to defaults and wraps the result as the data object a properties
 * view model edits. The checks cover which data source ticks a selector row, how a mapping shared
 * by several tables spreads, and how errors are reported.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ComponentSync.Core.Configuration;
using ComponentSync.Core.Data;
using ComponentSync.Server;
using ComponentSync.Server.Mapping;
using ComponentSync.Server.ViewModels;
using ErrorInfo = DevExpress.XtraEditors.DXErrorProvider.ErrorInfo;
using InteractiveProperties.Providers.ComponentSync.DataModel;
using InteractiveProperties.Providers.ComponentSync.DataModel.Wrappers;
using InteractiveProperties.Providers.ComponentSync.Views.Messages;
using InteractiveProperties.Providers.ComponentSync.Views.ViewModels;
using LibraryMigrator.Engine.Services;
using Melnotro.Controls.Wpf;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.DataModel;
using Xunit;

namespace Components.Tests
{
    public class ComponentSyncPropertiesTests
    {
        /// <summary>
        /// The environment variable, when set, replaces the built-in connection string.
        /// </summary>
        private static readonly string OdbcConnectionString = Environment.GetEnvironmentVariable("COMPONENTSYNC_ODBC")
            ?? "Provider=MSDASQL;Driver={PostgreSQL Unicode};Server=127.0.0.1;Port=5432;Database=componentsync;User ID=postgres;Password=melnotro";

        /// <summary>
        /// The statements run in order on one open connection. The first one that fails throws out
        /// of the test, and the rest do not run.
        /// </summary>
        private static void Execute(params string[] statements)
        {
            using (var connection = DbConnectionHelper.CreateDbConnection(OdbcConnectionString))
            {
                connection.Open();
                foreach (var sql in statements)
                {
                    using (var command = connection.CreateCommand())
                    {
                        command.CommandText = sql;
                        command.ExecuteNonQuery();
                    }
                }
            }
        }

        [Fact]
        public async Task TableAddedToADatabaseDataSourceIsTickedAndMappedFromItsColumns()
        {
            new Host.PluginHost();
            // The table is dropped first, so a rerun starts from a new, empty table.
            Execute("drop table if exists picked_resistors", "create table picked_resistors (part_number varchar(40), resistance varchar(20))");
            var configuration = new ComponentSyncConfiguration();
            var dataSource = configuration.DataSources.AddDatabaseDataSource(OdbcConnectionString, "Parts");
            var mainViewModel = new MainViewModel(configuration, new ServiceLocator(new ServerDataProvider(), Interop.HostObject.Create<IX2Interactor>()));
            var selector = new DatabaseDataSourceTableSelectorViewModel(mainViewModel);
            selector.SetDatabaseDataSource(dataSource);
            // Mono's ODBC classes hold no schema collections, so the rows a schema read gives are made here.
            var row = new TableViewModel(new DbTableInfo { Schema = "public", Name = "picked_resistors" });
            // The rows are set by hand, as the existing comment above explains.
            selector.AllTables = new[] { row };

            // Adding the table to the selector's own data source ticks its row.
            var table = dataSource.Tables.Add("public", "picked_resistors");
            Assert.True(row.IsIncluded);
            // Auto-mapping adds a generated ID shown as "<Auto>" and maps each column to a
            // parameter of the same name, in column order.
            await selector.DataMapper.AutoMapTableAsync(table);

            // Tables are looked up by "schema.name".
            Assert.Same(table, dataSource.Tables["public.picked_resistors"]);
            Assert.Equal(new[] { "ID=<Auto>", "part_number=part_number", "resistance=resistance" },
                table.ParameterMappings.Select(m => m.ParameterName + "=" + m.ColumnName));
            Assert.True(table.ParameterMappings["ID"].IsRevisionParameter);

            // Removing the table unticks the row, and looking it up then gives null.
            dataSource.Tables.Remove("public", "picked_resistors");
            Assert.False(row.IsIncluded);
            Assert.Null(dataSource.Tables["public.picked_resistors"]);
        }

        [Fact]
        public void TableAddedToAnotherDataSourceOfTheConfigurationLeavesThisSourcesRowUnticked()
        {
            new Host.PluginHost();
            var configuration = new ComponentSyncConfiguration();
            var parts = configuration.DataSources.AddDatabaseDataSource("Provider=MSDASQL;DSN=Parts", "Parts");
            var other = configuration.DataSources.AddDatabaseDataSource("Provider=MSDASQL;DSN=Other", "Other");
            var selector = new DatabaseDataSourceTableSelectorViewModel(new MainViewModel(configuration, new ServiceLocator(new ServerDataProvider(), Interop.HostObject.Create<IX2Interactor>())));
            selector.SetDatabaseDataSource(parts);
            var row = new TableViewModel(new DbTableInfo { Schema = "public", Name = "resistors" });
            selector.AllTables = new[] { row };

            // Only tables of the selector's own data source tick its rows, so this row stays
            // unticked.
            other.Tables.Add("public", "resistors");

            Assert.False(row.IsIncluded);
        }

        [Fact]
        public void SchemaThatCannotBeReadIsShownAsAnError()
        {
            new Host.PluginHost();
            var configuration = new ComponentSyncConfiguration();
            var selector = new DatabaseDataSourceTableSelectorViewModel(new MainViewModel(configuration, new ServiceLocator(new ServerDataProvider(), Interop.HostObject.Create<IX2Interactor>())));
            // The connection string is altered so that connecting fails, which makes reading the
            // table list fail.
            selector.SetDatabaseDataSource(configuration.DataSources.AddDatabaseDataSource(OdbcConnectionString.Replace("melnotro", "wrong"), "Wrong"));

            // The failure does not escape InitializeAsync. It leaves the table list empty and an
            // error that names the data source.
            selector.InitializeAsync().Wait();

            Assert.Empty(selector.AllTables);
            Assert.Equal("Cannot load the list of tables for 'Wrong'.", selector.ErrorWithDetailsViewModel.ErrorInfo.BriefErrorText);
        }

        private static DataSourceTableDataObject TableObject(ComponentSyncConfiguration configuration, string name, params string[] columns)
        {
            var table = (ComponentDataSourceTable)configuration.DataSources.AddDatabaseDataSource("Provider=MSDASQL;DSN=" + name, name).Tables.Add(name);
            var mapper = new DataSourceTableMapper(table, columns);
            // Waiting for the reset ensures the mapping exists before the data object wraps it.
            mapper.ResetMappingToDefault().Wait();
            return new DataSourceTableDataObject(new ServiceLocator(new ServerDataProvider(), null), table, mapper, true, true);
        }

        [Fact]
        public void MappingSharedBySeveralTablesIsEditedOnAllAtOnce()
        {
            var configuration = new ComponentSyncConfiguration();
            var resistors = TableObject(configuration, "Resistors", "Value", "Tolerance");
            var capacitors = TableObject(configuration, "Capacitors", "Value");
            var eventAggregator = new EventAggregator();
            var viewModel = new DataSourceTablePropertiesViewModel(eventAggregator, null);
            viewModel.Initialize();
            ((IViewModel)viewModel).DataObjects = new IDataObject[] { resistors, capacitors };

            var rows = viewModel.ParameterMappingCollectionViewModel.Items;
            // Only the parameters common to both tables are shown. Resistors has ID, Value and
            // Tolerance and Capacitors has ID and Value, so the rows are ID and Value.
            Assert.Equal(new[] { "ID", "Value" }, rows.Select(r => r.ComponentParameter));
            // Setting "<Skip>" on the shared row excludes Value in both tables at once.
            rows[1].TableColumn = "<Skip>";

            Assert.All(new[] { resistors, capacitors }, t => Assert.False(t.TableMapper.Table.ParameterMappings["Value"].IsIncluded));
            Assert.Equal("<Skip>", resistors.ParameterMappings.Single(p => p.ComponentParameter == "Value").TableColumn);

            // Choosing a column for the ID instead of generating it makes it an item parameter.
            rows[0].TableColumn = "Value";
            // The change reaches Capacitors too, although it was made through the shared row.
            Assert.False(capacitors.TableMapper.Table.ParameterMappings["ID"].IsRevisionParameter);

            // Reset to defaults maps every selected table again.
            eventAggregator.Publish(new ResetToDefaultMessage());
            Assert.Equal("Value", resistors.TableMapper.Table.ParameterMappings["Value"].ColumnName);
            Assert.True(capacitors.TableMapper.Table.ParameterMappings["ID"].IsRevisionParameter);
        }

        [Fact]
        public void TableSettingsAreWrittenThroughTheMapper()
        {
            var resistors = TableObject(new ComponentSyncConfiguration(), "Resistors", "Value", "Part Number");
            var viewModel = new DataSourceTablePropertiesViewModel(new EventAggregator(), null);
            ((IViewModel)viewModel).DataObjects = new IDataObject[] { resistors };

            // Both settings are written straight into the wrapped table.
            viewModel.KeyParameter = "Part Number";
            viewModel.FolderPath = @"Parts\Resistors";

            var table = resistors.TableMapper.Table;
            Assert.Equal(new[] { "Part Number", @"Parts\Resistors" }, new[] { table.KeyParameter, table.FolderPath });
            Assert.Equal(new[] { "Part Number", "Part Number", "Value" }, viewModel.KeyParameterSource);
            // No template has been chosen, so the component type reports that it has none.
            Assert.True(viewModel.ComponentType.IsNoTemplate);
        }

        [Fact]
        public void PartChoiceWithOnlyOneColumnIsAnError()
        {
            var resistors = TableObject(new ComponentSyncConfiguration(), "Resistors", "Manufacturer", "MPN");
            // Adds one part choice mapping, whose manufacturer and part number columns start
            // empty.
            resistors.TableMapper.AddComponentPartChoiceMapping();
            var choice = (PartChoiceMappingWrapper)resistors.PartChoiceMappings.Single();

            choice.ManufacturerColumnInfo = new TableColumnInfo("Manufacturer");
            var missingPartNumber = new ErrorInfo();
            // GetPropertyError writes into the ErrorInfo it is given rather than returning a
            // value.
            choice.GetPropertyError(nameof(IPartChoiceMappingWrapper.PartNumberColumnInfo), missingPartNumber);
            Assert.Equal("Value cannot be empty", missingPartNumber.ErrorText);

            choice.PartNumberColumnInfo = new TableColumnInfo("MPN");
            var complete = new ErrorInfo();
            choice.GetPropertyError(nameof(IPartChoiceMappingWrapper.PartNumberColumnInfo), complete);
            Assert.Null(complete.ErrorText);

            // Removing the choice takes it out of the table's part choice mappings.
            choice.Remove();
            Assert.Empty(resistors.PartChoiceMappings);
        }

        [Fact]
        public void PriceBreaksAreAddedTenfoldAndKeptUnique()
        {
            var priceBreaks = new PriceBreakItemMappingCollection();
            priceBreaks.SetMapping(100, "Price100");
            var viewModel = new PriceBreaksMappingCollectionViewModel { DataSource = priceBreaks };

            // A new break gets ten times the largest quantity, so 100 gives 1000.
            viewModel.AddItemCommand.Execute(null);
            Assert.Equal(new[] { 100, 1000 }, viewModel.Items.Select(i => i.Quantity));
            // Assigning a column stores the mapping for that break's quantity, here 1000.
            viewModel.CurrentItem.AssignedColumn = new TableColumnInfo("Price1000");
            Assert.True(priceBreaks.TryGetMapping(1000, out var mapping));
            Assert.Equal("Price1000", mapping.ColumnName);

            // A quantity another break has is refused, and a new quantity moves the row into order.
            var duplicate = new GridCellValidationParameters { Value = 100, IsValid = true };
            viewModel.ValidateQuantityCommand.Execute(duplicate);
            Assert.False(duplicate.IsValid);
            // Changing 1000 to 50 sorts the grid to 50, 100, while the underlying collection keeps
            // its insertion order, 100, 50.
            viewModel.CurrentItem.Quantity = 50;
            Assert.Equal(new[] { 50, 100 }, viewModel.Items.Select(i => i.Quantity));
            Assert.Equal(new[] { 100, 50 }, priceBreaks.Items.Select(i => i.Quantity));
            // 2, the smallest quantity the grid accepts, is kept too.
            viewModel.CurrentItem.Quantity = 2;
            Assert.Equal(new[] { 2, 100 }, viewModel.Items.Select(i => i.Quantity));
        }

        [Fact]
        public void PartTableListsThePartParametersAndTheTablesColumns()
        {
            Execute("drop table if exists listed_parts", "create table listed_parts (mfr varchar(40), mpn varchar(40))");
            var table = (PartDataSourceTable)new PartSyncConfiguration().DataSources.AddDatabaseDataSource(OdbcConnectionString, "Parts").Tables.Add("listed_parts");
            // Manufacturer is mapped to the "mfr" column before the view model sees the table.
            table.ParameterMappings.Add(PlmPartParameters.Manufacturer, "mfr", "Text", true);
            var viewModel = new PartDataSourceTablePropertiesViewModel(new EventAggregator());
            var dataObject = new PartDataSourceTableDataObject(table);
            ((IViewModel)viewModel).DataObjects = new IDataObject[] { dataObject };
            // The view model's items are read only after this call.
            viewModel.OnDataObjectAssigned(dataObject);

            Assert.Equal(PlmPartParameters.AllOrdered, viewModel.Items.Select(i => i.PartParameterName));
            // The first choice is null, meaning no column; the table's columns follow in table
            // order.
            Assert.Equal(new[] { null, "mfr", "mpn" }, viewModel.AvailableForSelectionColumns.Select(c => c.ColumnName));
            // The second item is expected to be the manufacturer part number. Giving it the "mpn"
            // column maps and includes it.
            viewModel.Items[1].AssignedColumn = viewModel.AvailableForSelectionColumns[2];

            Assert.Equal("mpn", table.ParameterMappings[PlmPartParameters.ManufacturerPartNumber].ColumnName);
            Assert.True(table.ParameterMappings[PlmPartParameters.ManufacturerPartNumber].IsIncluded);
        }
    }
}
