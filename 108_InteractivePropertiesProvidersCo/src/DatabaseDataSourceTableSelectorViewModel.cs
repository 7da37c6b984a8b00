/*
 * Lists every table in a database schema and lets the user include or exclude each one, keeping
 * the rows and the data source's table collection in step in both directions.
 * SetDatabaseDataSource moves the configuration event subscriptions to the new source and clears
 * the cached list. InitializeAsync then loads the schema on a worker thread and builds one row per
 * table. Toggling a row adds the table and auto-maps it, or removes it. Tables added or removed
 * elsewhere flip the matching row through the configuration events.
 */
using RT_LoggerInterfaces;
using ComponentSync.Core.Configuration;
using ComponentSync.Core.Data;
using ComponentSync.Server;
using ComponentSync.Server.Mapping;
using ComponentSync.Server.Resources;
using ComponentSync.Server.ViewModels;
using System;
using System.Linq;
using System.Threading.Tasks;
using Melnotro.Controls.Wpf;

namespace InteractiveProperties.Providers.ComponentSync.Views.ViewModels;

public class DatabaseDataSourceTableSelectorViewModel : NotifyPropertyChangedBase, IDisposable
{
    private readonly MainViewModel mainViewModel;
    private bool isLoading;
    /// <summary>
    /// Null means not loaded yet. InitializeAsync loads only while it is null, and
    /// SetDatabaseDataSource resets it to force the next load.
    /// </summary>
    private TableViewModel[] allTables;

    private static readonly ILogger log = LoggerManager.GetLogger();

    public DatabaseDataSourceTableSelectorViewModel(MainViewModel mainViewModel)
    {
        this.mainViewModel = mainViewModel;

        SwitchTableInclusionCommand = new RelayCommand<object>(SwitchTableInclusionCommandExecute, SwitchTableInclusionCommandCanExecute);
        ErrorWithDetailsViewModel = new ErrorWithDetailsViewModel();
    }

    public DatabaseDataSource DatabaseDataSource { get; private set; }
    public IDataMapper DataMapper => mainViewModel.DataMapper;

    public void SetDatabaseDataSource(DatabaseDataSource databaseDataSource)
    {
        // Detach from old configuration
        var oldConfiguration = DatabaseDataSource?.Configuration;
        if (oldConfiguration != null)
        {
            oldConfiguration.DataSourceTableAdded -= OnDataSourceTableAdded;
            oldConfiguration.DataSourceTableRemoved -= OnDataSourceTableRemoved;
        }

        DatabaseDataSource = databaseDataSource;

        // Handle addition or removal of tables from DataSource
        var newConfiguration = databaseDataSource?.Configuration;
        if (newConfiguration != null)
        {
            newConfiguration.DataSourceTableAdded += OnDataSourceTableAdded;
            newConfiguration.DataSourceTableRemoved += OnDataSourceTableRemoved;
        }

        AllTables = null;
        ErrorWithDetailsViewModel.ErrorInfo = null;
    }

    public RelayCommand<object> SwitchTableInclusionCommand { get; }
    public ErrorWithDetailsViewModel ErrorWithDetailsViewModel { get; }

    public async Task InitializeAsync()
    {
        // Captured so that, after the await, the method can tell whether another source was set
        // during the load.
        var dataSource = DatabaseDataSource;
        try
        {
            // While loading, SwitchTableInclusionCommand reports that it cannot execute.
            IsLoading = true;

            if (AllTables == null)
            {
                var tables = await Task.Run(() =>
                {
                    return DbSchemaLoader.LoadSchema(dataSource.ConnectionString)
                        .Select(ti =>
                        {
                            // A row starts included when the source already holds a table with
                            // that full name. The handler is attached after the initializer has
                            // set IsIncluded, so that first value never reaches
                            // OnTableInclusionChanged.
                            var tableViewModel = new TableViewModel(ti) { IsIncluded = dataSource.Tables[ti.FullName] != null };
                            tableViewModel.InclusionChanged += OnTableInclusionChanged;
                            return tableViewModel;
                        })
                        .ToArray();
                   
                });

                // A newer data source was set while loading; its own load fills the list.
                if (!ReferenceEquals(dataSource, DatabaseDataSource))
                {
                    return;
                }

                AllTables = tables;

                ErrorWithDetailsViewModel.ErrorInfo = null;
            }
        }
        catch (Exception e)
        {
            // A failed load for a source that is no longer current is dropped. For the current
            // source, the list becomes empty rather than null, so later InitializeAsync calls do
            // not retry until a source is set again.
            if (!ReferenceEquals(dataSource, DatabaseDataSource))
            {
                return;
            }

            log.Error($"Error while loading tables list for data source '{DatabaseDataSource.Name}': \n{e}");
            AllTables = Array.Empty<TableViewModel>();

            ErrorWithDetailsViewModel.ErrorInfo = new ErrorInfo(string.Format(LocalizedStrings.DatabaseDataSourceProperties_Error_CannotLoadListOfTableFor0, DatabaseDataSource.Name), e.Message);
        }
        finally
        {
            IsLoading = false;
        }
    }

    public TableViewModel[] AllTables
    {
        get => allTables;
        set => Set(ref allTables, value);
    }


    public bool IsLoading
    {
        get => isLoading;
        private set => Set(ref isLoading, value);
    }

    private async void OnTableInclusionChanged(object sender, EventArgs e)
    {
        TableViewModel tableViewModel = (TableViewModel)sender;

        if (tableViewModel.IsIncluded == true)
        {
            // When a row was switched on because the table was added elsewhere, the table is
            // already present, so nothing is added a second time.
            if (DatabaseDataSource.Tables[tableViewModel.FullTableName] == null && DatabaseDataSource.Configuration != null)
            {
                var newTable = DatabaseDataSource.Tables.Add(tableViewModel.SchemaName, tableViewModel.TableName);
                // Only a newly added table is auto-mapped; one that was already present keeps its
                // mappings.
                await DataMapper.AutoMapTableAsync(newTable);
            }
        }
        else
        {
            DatabaseDataSource.Tables.Remove(tableViewModel.SchemaName, tableViewModel.TableName);
        }
    }

    public void Dispose()
    {
        mainViewModel.Configuration.DataSourceTableAdded -= OnDataSourceTableAdded;
        mainViewModel.Configuration.DataSourceTableRemoved -= OnDataSourceTableRemoved;
    }


    private void OnDataSourceTableRemoved(object sender, DataSourceTableEventArgs e)
    {
        // Matched by full name, because rows wrap schema entries rather than the data source's
        // table objects.
        TableViewModel tableViewModel = AllTables?.FirstOrDefault(t => t.FullTableName == e.Table.FullName);
        // The removed table has already left its collection; a table of the same name still in
        // the current data source keeps the row included.
        if (tableViewModel != null && DatabaseDataSource?.Tables[e.Table.FullName] == null)
        {
            tableViewModel.IsIncluded = false;
        }
    }

    private void OnDataSourceTableAdded(object sender, DataSourceTableEventArgs e)
    {
        var tableViewModel = AllTables?.FirstOrDefault(t => t.FullTableName == e.Table.FullName);
        // Matches only the very instance the current source now holds, so an event about a
        // same-named table of another source leaves the row alone.
        if (tableViewModel != null && ReferenceEquals(DatabaseDataSource?.Tables[e.Table.FullName], e.Table))
        {
            tableViewModel.IsIncluded = true;
        }
    }

    private bool SwitchTableInclusionCommandCanExecute(object obj)
    {
        // Accepts only TableViewModel parameters, and only while no load is running.
        return obj is TableViewModel && !IsLoading;
    }

    private void SwitchTableInclusionCommandExecute(object obj)
    {
        if (obj is TableViewModel tableViewModel)
        {
            // Flipping the flag goes through the row's InclusionChanged event, which adds or
            // removes the table in OnTableInclusionChanged.
            tableViewModel.IsIncluded = !tableViewModel.IsIncluded;
        }
    }
}
