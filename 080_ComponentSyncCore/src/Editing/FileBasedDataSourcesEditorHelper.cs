/*
 * Turns a set of picked files and folders into data sources and tables of a synchronization
 * configuration. Paths are first sorted by detected type into Access/Excel databases, CSV folders
 * and DbLib files. Each database or folder then gets an OleDb connection string, reusing an
 * existing data source or adding one after a background connection check. Tables are added only
 * for CSV files named explicitly, while DbLib files become named data sources with parameter
 * mappings. Failures are reported per path through errorOccured and processing continues.
 */
using System;
using System.Collections.Generic;
using System.Data.OleDb;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using ComponentSync.Core.Configuration;
using ComponentSync.Core.Data;
using ComponentSync.Core.DbLib;
using ComponentSync.Core.Resources;

namespace ComponentSync.Core.Editing
{
    /// <summary>
    ///     Class that provides methods for working with file-based data sources in UI.
    /// </summary>
    public static class FileBasedDataSourcesEditorHelper
    {
        /// <summary>
        /// Characters replaced in a CSV file name before it is compared with the table names the
        /// folder's schema reports, e.g. "my.parts.csv" becomes "my#parts#csv".
        /// </summary>
        private static readonly Dictionary<char, char> UnsupportedTableNameSymbolsMap = new Dictionary<char, char>
        {
            {'`', '_'},
            {'!', '_'},
            {'[', '('},
            {']', ')'},
            {'.', '#'}
        };

        /// <summary>
        ///     Checks whether the specified path represents a supported type of the file-based data source.
        /// </summary>
        /// <param name="fileOrFolderPath"></param>
        /// <returns></returns>
        public static bool IsSupportedFileType(string fileOrFolderPath)
        {
            // Folders count as supported because TryDetectDatabaseType treats any existing
            // directory as a CSV source.
            return OleDbConnectionStringBuilderHelper.TryDetectDatabaseType(fileOrFolderPath) !=
                   FileDataSourceType.Unknown || IsDbLib(fileOrFolderPath);
        }

        /// <summary>
        ///     Indicates whether the specified configuration supports DbLib files.
        /// </summary>
        /// <param name="configuration"></param>
        /// <returns></returns>
        public static bool SupportsDbLibs(SynchronizationConfiguration configuration)
        {
            // Only ComponentSyncConfiguration accepts DbLib files; AddDataSourcesAndTablesAsync
            // applies the same test.
            return configuration is ComponentSyncConfiguration;
        }

        /// <summary>
        ///     Adds data sources and tables for the specified files and folders.
        /// </summary>
        /// <param name="configuration"></param>
        /// <param name="filesAndFoldersPaths"></param>
        /// <param name="errorOccured"></param>
        /// <returns></returns>
        public static async Task<AddDataSourcesResult> AddDataSourcesAndTablesAsync(
            SynchronizationConfiguration configuration, string[] filesAndFoldersPaths,
            Action<string, string, Exception> errorOccured)
        {
            // The sets remove duplicate paths, so a folder named directly and also through one of
            // its CSV files gets a single data source.
            var addedDataSources = new List<DataSource>();
            var addedTables = new List<DataSourceTable>();
            var dbLibPaths = new HashSet<string>();
            var foldersForCsv = new HashSet<string>();
            var dataBasesForTables = new HashSet<string>();
            var csvFilesPerFolder = new Dictionary<string, List<string>>();
            foreach (var filesAndFolderPath in filesAndFoldersPaths)
            {
                switch (OleDbConnectionStringBuilderHelper.TryDetectDatabaseType(filesAndFolderPath))
                {
                    case FileDataSourceType.Access:
                    case FileDataSourceType.Excel2003:
                    case FileDataSourceType.Excel:
                        dataBasesForTables.Add(filesAndFolderPath);
                        break;
                    case FileDataSourceType.Csv:
                        // A CSV file contributes its folder as the data source and is remembered
                        // as a table of that folder; otherwise the path itself is used as the
                        // folder.
                        if (Path.HasExtension(filesAndFolderPath))
                        {
                            var folder = Path.GetDirectoryName(filesAndFolderPath) ?? string.Empty;
                            foldersForCsv.Add(Path.GetDirectoryName(filesAndFolderPath));
                            if (!csvFilesPerFolder.TryGetValue(folder, out var files))
                            {
                                files = new List<string>();
                                csvFilesPerFolder.Add(folder, files);
                            }
                            files.Add(filesAndFolderPath);
                        }
                        else
                        {
                            foldersForCsv.Add(filesAndFolderPath);
                        }
                        break;
                    case FileDataSourceType.Unknown:
                        // Paths of unknown type are kept only if they carry the .DbLib extension;
                        // anything else is ignored without an error.
                        if (IsDbLib(filesAndFolderPath))
                        {
                            dbLibPaths.Add(filesAndFolderPath);
                        }
                        break;
                }
            }

            // Databases are handled before CSV folders; for a folder the type is re-detected as
            // Csv, which gives a text-driver connection string.
            foreach (var path in dataBasesForTables.Concat(foldersForCsv))
            {
                var type = OleDbConnectionStringBuilderHelper.TryDetectDatabaseType(path);
                var connectionString = OleDbConnectionStringBuilderHelper.CreateConnectionStringForPath(path, type);
                // An existing data source with the same connection string is reused, so the
                // connection is only checked for new ones.
                var dataSource = configuration.DataSources.GetDatabaseDataSource(connectionString);

                if (dataSource == null)
                {
                    Exception exception = null;
                    // The connection test runs on the thread pool, off the calling thread; a
                    // failure is reported with the exception message and the path is skipped.
                    if (!await Task.Run(() => DbConnectionHelper.CheckConnection(connectionString, out exception)))
                    {
                        errorOccured(path, string.Format(LocalizedStrings.Error_ConnectionError, exception.Message),
                            exception);
                        continue;
                    }
                    try
                    {
                        dataSource = configuration.DataSources.AddDatabaseDataSource(connectionString);
                        addedDataSources.Add(dataSource);
                    }
                    catch (Exception ex)
                    {
                        errorOccured(path, ex.Message, ex);
                        continue;
                    }
                }

                // Tables are only added for folders that came from named CSV files; a folder given
                // on its own, or an Access or Excel file, yields a data source with no tables.
                if (foldersForCsv.Contains(path))
                {
                    if (csvFilesPerFolder.TryGetValue(path, out var csvFiles))
                    {
                        DbTableInfo[] dbTables;
                        try
                        {
                            // The folder's schema is read once and shared by all its CSV files; if
                            // reading it fails, none of them is added.
                            dbTables = await Task.Run(() => DbSchemaLoader.LoadSchema(connectionString));
                        }
                        catch (Exception ex)
                        {
                            errorOccured(path, string.Format(LocalizedStrings.Error_CannotReadListOfTables, ex.Message),
                                ex);
                            continue;
                        }

                        foreach (var csvFile in csvFiles)
                        {
                            var tableName = Path.GetFileName(csvFile) ?? string.Empty;
                            foreach (var mapEntry in UnsupportedTableNameSymbolsMap)
                            {
                                tableName = tableName.Replace(mapEntry.Key, mapEntry.Value);
                            }
                            // A file missing from the schema is reported with a null exception.
                            if (dbTables.FirstOrDefault(t => t.Name == tableName) == null)
                            {
                                errorOccured(csvFile, LocalizedStrings.Error_CannotAccessFileAsDataSourceTable, null);
                            }
                            else
                            {
                                // An existing table of the same name is left as is and not
                                // reported as added.
                                if (dataSource.Tables[tableName] == null)
                                {
                                    var table = dataSource.Tables.Add(tableName);
                                    addedTables.Add(table);
                                }
                            }
                        }
                    }
                }
            }

            // DbLib files are processed last and only for a ComponentSyncConfiguration; for other
            // configurations they are dropped without a report.
            if (configuration is ComponentSyncConfiguration syncConfiguration)
            {
                foreach (var path in dbLibPaths)
                {
                    var library = await AddDataSourceFromDbLibAndDefineMapping(syncConfiguration, path, errorOccured);
                    if (library != null)
                    {
                        addedDataSources.Add(library);
                        // Every table of a new DbLib data source counts as added.
                        addedTables.AddRange(library.Tables);
                    }
                }
            }

            return new AddDataSourcesResult(addedDataSources, addedTables);
        }

        /// <summary>
        /// Loads a DbLib file, makes sure its connection works and refuses a database already in
        /// the configuration. It then adds a data source named after the file, with one table per
        /// table mapping found in the schema, each with parameter mappings built from its columns.
        /// Any failure before the data source is added returns null after calling errorOccured.
        /// </summary>
        private static async Task<DataSource> AddDataSourceFromDbLibAndDefineMapping(
            SynchronizationConfiguration configuration, string dbLibPath, Action<string, string, Exception> errorOccured)
        {
            DbLibData data;
            try
            {
                data = DbLibReader.LoadFromFile(dbLibPath);
            }
            catch (Exception ex)
            {
                errorOccured(dbLibPath, "Error reading file: " + ex.Message, ex);
                return null;
            }

            Exception exception = null;
            // If the stored string fails, TryUpgradeConnectionString swaps a Jet provider for ACE
            // and retries. Only an upgraded string that opens replaces the original, and a failure
            // still reports the first attempt's exception.
            if (!await Task.Run(() => DbConnectionHelper.CheckConnection(data.DatabaseConnectionString, out exception)))
            {
                string fixedOleDbConnectionString = string.Empty;
                if (!await Task.Run(() =>
                        OleDbConnectionStringBuilderHelper.TryUpgradeConnectionString(data.DatabaseConnectionString,
                            out fixedOleDbConnectionString)))
                {
                    errorOccured(dbLibPath, string.Format(LocalizedStrings.Error_ConnectionError, exception.Message),
                        exception);
                    return null;
                }
                data.DatabaseConnectionString = fixedOleDbConnectionString;
            }

            // The duplicate test uses the final, possibly upgraded, string.
            if (configuration.DataSources.GetDatabaseDataSource(data.DatabaseConnectionString) != null)
            {
                errorOccured(dbLibPath,
                    LocalizedStrings.Error_DatabaseConnectionUsedInDbLibFileHasAlreadyBeenUsed, null);
                return null;
            }

            DbTableInfo[] schema;
            try
            {
                schema = await Task.Run(() => DbSchemaLoader.LoadSchema(data.DatabaseConnectionString));
            }
            catch (Exception exc)
            {
                errorOccured(dbLibPath, string.Format(LocalizedStrings.Error_CannotReadListOfTables, exc.Message),
                    exc);
                return null;
            }

            DataSource dataSource;
            try
            {
                dataSource = configuration.DataSources.AddDatabaseDataSource(data.DatabaseConnectionString,
                    Path.GetFileNameWithoutExtension(dbLibPath));
            }
            catch (Exception ex)
            {
                errorOccured(dbLibPath, ex.Message, ex);
                return null;
            }

            foreach (var tableMapping in data.TableMappings)
            {
                // Table mappings whose table is absent from the schema are ignored.
                var table = schema.FirstOrDefault(t => t.Name == tableMapping.TableName);
                if (table != null)
                {
                    var tableMapped = dataSource.Tables.Add(table.Name);

                    foreach (var column in table.ColumnNames)
                    {
                        // A column without a mapping maps to a parameter of its own name, and a
                        // mapping without a parameter leaves the column unmapped. Other mappings
                        // use the DbLib parameter name, e.g. field Desc mapped to [Description]
                        // yields parameter Description bound to Desc.
                        var mapping = tableMapping.FieldMappings.FirstOrDefault(m => m.FieldName == column);
                        if (mapping == null)
                        {
                            tableMapped.ParameterMappings.Add(column, column, "Text", true);
                        }
                        else if (!mapping.IsSkipped)
                        {
                            tableMapped.ParameterMappings.Add(mapping.ParameterName, mapping.FieldName, "Text", true);
                        }
                    }

                    // The first primary-key mapping sets the key parameter, but only if that
                    // parameter was added above, e.g. not when the key field is missing from the
                    // schema.
                    var primaryKeyParamName = tableMapping.FieldMappings.FirstOrDefault(m => m.IsPrimaryKey)
                        ?.ParameterName;
                    if (!string.IsNullOrEmpty(primaryKeyParamName))
                    {
                        if (tableMapped.ParameterMappings[primaryKeyParamName] != null)
                        {
                            ((ComponentDataSourceTable)tableMapped).KeyParameter = primaryKeyParamName;
                        }
                    }
                }
            }

            return dataSource;
        }

        private static bool IsDbLib(string filePath)
        {
            // The extension test ignores case, so "a.dblib" also counts.
            return
                string.Equals(Path.GetExtension(filePath), ".DbLib", StringComparison.OrdinalIgnoreCase);
        }
    }

    /// <summary>
    ///     Represents a result of adding data sources to a configuration.
    /// </summary>
    public class AddDataSourcesResult
    {
        /// <summary>
        /// Both sequences are copied into read-only snapshots, so later changes to the source lists
        /// don't show through.
        /// </summary>
        public AddDataSourcesResult(IEnumerable<DataSource> dataSources,
            IEnumerable<DataSourceTable> tables)
        {
            DataSources = new List<DataSource>(dataSources).AsReadOnly();
            Tables = Array.AsReadOnly(tables.ToArray());
        }

        public IReadOnlyCollection<DataSource> DataSources { get; }

        public IReadOnlyCollection<DataSourceTable> Tables { get; }
    }
}
