/*
 * Integration tests for the component synchronization core. They cover reading a DbLib file into
 * table and field mappings, loading rows from PostgreSQL over ODBC, and passing over DbLib files
 * whose connection is already configured. They also cover exporting an EIS configuration as XML
 * and uploading parts to a part sync service over HTTP. Tests that use the database share the
 * connection string field and rebuild their table through CreateTable, so each starts from the
 * same two rows. The part sync test first runs the executor against an address where logon fails,
 * then reaches the executor's non-public upload step by reflection and serves it from a local
 * HttpListener.
 */
using System;
using System.Collections.Generic;
using System.Data.Odbc;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Runtime.Serialization.Json;
using System.Threading;
using ComponentSync.Core.Configuration;
using ComponentSync.Core.Data;
using ComponentSync.Core.DbLib;
using ComponentSync.Core.Editing;
using ComponentSync.Core.Execution;
using ComponentSync.Core.Export;
using ComponentSync.Core.PartSyncExecution;
using Melnotro.Sdk.DxpAppServer;
using Melnotro.Sdk.DxpAppServer.Contracts.PlmPartSyncService;
using Xunit;

namespace Components.Tests
{
    public class ComponentSyncTests
    {
        /// <summary>The PostgreSQL database .ci/run starts, reached through unixODBC as an MSDASQL connection.</summary>
        private static readonly string OdbcConnectionString = Environment.GetEnvironmentVariable("COMPONENTSYNC_ODBC")
            ?? "Provider=MSDASQL;Driver={PostgreSQL Unicode};Server=127.0.0.1;Port=5432;Database=componentsync;User ID=postgres;Password=melnotro";

        /// <summary>
        /// Drops and recreates the table with columns mfr, mpn and resistance, then inserts two
        /// rows, so reruns always start from the same data. The name is put into the SQL text as
        /// given, so callers pass fixed identifiers. It is returned so callers can hand it straight
        /// to Tables.Add or a loader.
        /// </summary>
        private static string CreateTable(string name)
        {
            using (var connection = DbConnectionHelper.CreateDbConnection(OdbcConnectionString))
            {
                connection.Open();
                // The three statements run in order on one open connection: the drop clears an
                // earlier copy, the create must precede the insert, and the insert fills the new
                // table.
                foreach (var sql in new[]
                {
                    $"drop table if exists {name}",
                    $"create table {name} (mfr varchar(40), mpn varchar(40), resistance varchar(20))",
                    $"insert into {name} values ('Yageo', 'RC0603-10K', '10k'), ('Vishay', 'CRCW0603-1K', '1k')"
                })
                {
                    using (var command = connection.CreateCommand())
                    {
                        command.CommandText = sql;
                        command.ExecuteNonQuery();
                    }
                }
            }
            return name;
        }

        [Fact]
        public void DbLibFileIsReadIntoTableAndFieldMappings()
        {
            // A random folder under the temp path keeps this file apart from other runs.
            var folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName())).FullName;
            var path = Path.Combine(folder, "Parts.DbLib");
            // Table2 has Enabled=False and the line starting with ';' is a comment. The four field
            // maps cover FieldType 0, a plain field, a bracketed parameter name and an empty
            // parameter name.
            File.WriteAllText(path, string.Join("\n",
                "[DatabaseLinks]",
                "ConnectionString=Provider=MSDASQL;DSN=parts",
                "[Table1]", "SchemaName=", "TableName=Resistors", "Enabled=True", "UserWhere=1", "UserWhereText=Value > 0",
                "[Table2]", "TableName=Old", "Enabled=False",
                "; a comment",
                "[FieldMap1]", "Options=TableNameOnly=Resistors|FieldNameOnly=Part Id|FieldType=0|ParameterName=Part Id",
                "[FieldMap2]", "Options=TableNameOnly=Resistors|FieldNameOnly=Value|FieldType=1|ParameterName=Value",
                "[FieldMap3]", "Options=TableNameOnly=Resistors|FieldNameOnly=Lib Ref|FieldType=1|ParameterName=[Library Ref]",
                "[FieldMap4]", "Options=TableNameOnly=Resistors|FieldNameOnly=Notes|FieldType=1|ParameterName="));

            var data = DbLibReader.LoadFromFile(path);

            Assert.Equal("Provider=MSDASQL;DSN=parts", data.DatabaseConnectionString);
            // Only Table1 is expected, since Table2 is disabled.
            var table = Assert.Single(data.TableMappings);
            // With UserWhere=1, the UserWhereText becomes the table's where clause.
            Assert.Equal("Value > 0", table.WhereClause);
            // FieldMap2 (Value) is expected to be absent, while the other three keep their file
            // order.
            Assert.Equal(new[] { "Part Id", "Lib Ref", "Notes" }, table.FieldMappings.Select(f => f.FieldName));
            // FieldType=0 marks the primary key field.
            Assert.True(table.FieldMappings[0].IsPrimaryKey);
            // A bracketed ParameterName marks a predefined parameter, and the brackets are
            // stripped, so [Library Ref] becomes Library Ref.
            Assert.True(table.FieldMappings[1].IsPredefined);
            Assert.Equal("Library Ref", table.FieldMappings[1].ParameterName);
            // An empty ParameterName marks the field as skipped.
            Assert.True(table.FieldMappings[2].IsSkipped);
        }

        [Fact]
        public void RowsAreLoadedFromPostgreSqlThroughOdbc()
        {
            var name = CreateTable("odbc_parts");
            Assert.True(DbConnectionHelper.CheckConnection(OdbcConnectionString, out var error), error?.Message);

            // Only the two named columns are loaded, in the order asked, and both rows come back.
            // The result is disposable, hence the using block.
            using (var data = new DbDataSourceTableDataLoader(OdbcConnectionString, name).LoadData(new[] { "mpn", "resistance" }, 5))
            {
                Assert.Equal(new[] { "mpn", "resistance" }, data.ColumnNames);
                // Rows keep insert order, and cell 0 holds the mpn column because it was asked for
                // first.
                Assert.Equal(new[] { "RC0603-10K", "CRCW0603-1K" }, data.Rows.Select(r => (string)r[0]).ToArray());
            }

            // An empty column list is refused with ArgumentException before any query.
            Assert.Throws<ArgumentException>(() => new DbDataSourceTableDataLoader(OdbcConnectionString, name).LoadData(new string[0]));
            // Altering the password inside the connection string makes the check return false and
            // report the OdbcException through error.
            Assert.False(DbConnectionHelper.CheckConnection(OdbcConnectionString.Replace("melnotro", "wrong"), out error));
            Assert.IsType<OdbcException>(error);
        }

        [Fact]
        public void DbLibOfADatabaseAlreadyInTheConfigurationAddsNothing()
        {
            // The DbLib file carries the very connection string that is already added as a
            // database source below.
            var path = Path.Combine(Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName())).FullName, "Parts.DbLib");
            File.WriteAllText(path, "[DatabaseLinks]\nConnectionString=" + OdbcConnectionString + "\n");
            var configuration = new ComponentSyncConfiguration();
            configuration.DataSources.AddDatabaseDataSource(OdbcConnectionString);
            var errors = new List<string>();

            Assert.True(FileBasedDataSourcesEditorHelper.IsSupportedFileType(path));
            // The callback collects each reported message; Result blocks until the asynchronous
            // add has finished.
            var result = FileBasedDataSourcesEditorHelper.AddDataSourcesAndTablesAsync(configuration, new[] { path }, (file, message, ex) => errors.Add(message)).Result;

            // Nothing new is added, one message explains why, and the configuration still holds
            // its single source.
            Assert.Empty(result.DataSources);
            Assert.Equal(new[] { "The database connection used in the DbLib file has already been used." }, errors);
            Assert.Single(configuration.DataSources);

            // A part configuration holds no DbLib tables, so the file is passed over.
            errors.Clear();
            Assert.Empty(FileBasedDataSourcesEditorHelper.AddDataSourcesAndTablesAsync(new PartSyncConfiguration(), new[] { path }, (file, message, ex) => errors.Add(message)).Result.DataSources);
            Assert.Empty(errors);
        }

        [Fact]
        public void EisConfigurationHasAnEntityPerTableWithItsIncludedAttributes()
        {
            var configuration = new ComponentSyncConfiguration();
            // The added table is cast to ComponentDataSourceTable to reach the component type,
            // folder and key parameter.
            var table = (ComponentDataSourceTable)configuration.DataSources.AddDatabaseDataSource(OdbcConnectionString, "Parts").Tables.Add("Resistors");
            table.ComponentType = "Resistor";
            table.FolderPath = @"Parts\Resistors";
            table.KeyParameter = "Part Number";
            // Arguments are parameter name, source column, type and an include flag. Notes is
            // added with false, and the export below expects only the other two attributes.
            table.ParameterMappings.Add("Part Number", "PN", "Text", true);
            // Value is also the revision parameter, which the export gives attributeType revision
            // and no primaryKeyOrdinal.
            table.ParameterMappings.Add("Value", "Val", "Text", true).IsRevisionParameter = true;
            table.ParameterMappings.Add("Notes", "Notes", "Text", false);
            var path = Path.GetTempFileName();

            EisConfigurationExporter.Export(configuration, path);

            var xml = System.Xml.Linq.XDocument.Load(path);
            // Schema elements are in the dm-config namespace and attribute entries in
            // dm-config-common.
            System.Xml.Linq.XNamespace config = "dm-config", common = "dm-config-common";
            var entity = xml.Root.Element(config + "Schema").Element(config + "Entity");
            Assert.Equal("Resistor", (string)entity.Attribute("melnotroType"));
            // plmType joins the data source name and the table name with an underscore: Parts and
            // Resistors give Parts_Resistors.
            Assert.Equal("Parts_Resistors", (string)entity.Attribute("plmType"));
            // The backslash in FolderPath comes out as a forward slash.
            Assert.Equal("Parts/Resistors", (string)entity.Element(config + "ToMelnotro").Element(config + "CreateInfo").Element(config + "Folder"));
            var attributes = entity.Element(config + "ToMelnotro").Element(config + "Attributes").Elements(common + "Attribute").ToList();
            Assert.Equal(new[] { "Part Number", "Value" }, attributes.Select(a => (string)a.Element(common + "Key")));
            // Only the key parameter, Part Number, gets primaryKeyOrdinal 1.
            Assert.Equal(new[] { "1", null }, attributes.Select(a => (string)a.Attribute("primaryKeyOrdinal")));
            Assert.Equal(new[] { "item", "revision" }, attributes.Select(a => (string)a.Attribute("attributeType")));
            // Values refer to the source column, not the parameter name: parameter Value maps to
            // column Val, written ${attribute.Val}.
            Assert.Equal("${attribute.Val}", (string)attributes[1].Element(common + "Value"));
        }

        /// <summary>The part synchronization service on this machine: the parts of each PLM instance.</summary>
        private static HttpListener ServePartSync(int port, Dictionary<string, DTOPlmPartTimestamp> stored)
        {
            var listener = new HttpListener();
            listener.Prefixes.Add($"http://127.0.0.1:{port}/");
            listener.Start();
            // A background thread serves one request at a time while the listener listens. Once
            // the caller disposes the listener, GetContext throws HttpListenerException and the
            // thread returns.
            new Thread(() =>
            {
                while (listener.IsListening)
                {
                    HttpListenerContext context;
                    try { context = listener.GetContext(); } catch (HttpListenerException) { return; }
                    var path = context.Request.Url.AbsolutePath;
                    var results = new List<DTOPlmPartResult>();
                    // answer starts as the result list, so a path matching none of the three
                    // endings gets an empty list back.
                    object answer = results;
                    // stored is shared with the test thread, so every change to it is made under
                    // its lock.
                    lock (stored)
                    {
                        // /timestamps returns every stored part. /remove deletes each posted MPN
                        // and reports whether it was present. /upload stores each part by MPN,
                        // replacing an earlier entry, and reports success only when its Resistance
                        // parameter is not empty.
                        if (path.EndsWith("/timestamps"))
                            answer = stored.Values.ToList();
                        else if (path.EndsWith("/remove"))
                            foreach (var part in (List<DTOPlmPartTimestamp>)new DataContractJsonSerializer(typeof(List<DTOPlmPartTimestamp>)).ReadObject(context.Request.InputStream))
                                results.Add(new DTOPlmPartResult { MPN = part.MPN, Success = stored.Remove(part.MPN) });
                        else if (path.EndsWith("/upload"))
                            foreach (var part in (List<DTOPlmPart>)new DataContractJsonSerializer(typeof(List<DTOPlmPart>), new DataContractJsonSerializerSettings { UseSimpleDictionaryFormat = true }).ReadObject(context.Request.InputStream))
                            {
                                stored[part.MPN] = new DTOPlmPartTimestamp { ManufacturerName = part.ManufacturerName, MPN = part.MPN };
                                results.Add(new DTOPlmPartResult { MPN = part.MPN, Success = part.Parameters["Resistance"] != "" });
                            }
                    }
                    // The reply is serialized with the runtime type of answer, either the
                    // timestamp list or the result list.
                    new DataContractJsonSerializer(answer.GetType()).WriteObject(context.Response.OutputStream, answer);
                    context.Response.Close();
                }
            }) { IsBackground = true }.Start();
            return listener;
        }

        [Fact]
        public void PartSyncUploadsTheTablesPartsAndRemovesStaleOnes()
        {
            // The destination is port 1 on the loopback address, where logging on fails.
            var configuration = new PartSyncConfiguration { Destination = new ServerInfo { Name = "Local", Address = "http://127.0.0.1:1" } };
            var table = (PartDataSourceTable)configuration.DataSources.AddDatabaseDataSource(OdbcConnectionString, "Parts").Tables.Add(CreateTable("sync_parts"));
            table.PlmInstanceId = "plm-1";
            // The three mappings fill each part's manufacturer, part number and Resistance
            // parameter from the mfr, mpn and resistance columns.
            table.ParameterMappings.Add("Manufacturer", "mfr", "Text", true);
            table.ParameterMappings.Add("Manufacturer Part Number", "mpn", "Text", true);
            table.ParameterMappings.Add("Resistance", "resistance", "Text", true);

            // The executor type is looked up by name in the assembly of PlmPartSyncClientFactory
            // and built with the configuration through Activator.
            var executorType = typeof(PlmPartSyncClientFactory).Assembly.GetType("ComponentSync.Core.PartSyncExecution.PartSyncExecutor");
            var executor = (ISynchronizationExecutor)Activator.CreateInstance(executorType, configuration);
            var steps = new List<string>();
            // Progress statuses are recorded to show how far the run got before it failed.
            executor.Progress += (sender, args) => steps.Add(args.Status);

            // The licence check stays: the identity service stand-in grants no feature, so the run stops at login.
            var refused = Assert.Throws<SynchronizationException>(() => executor.Execute());
            // The failure message names the destination address.
            Assert.Contains("127.0.0.1:1", refused.Message);
            // Only the logon status was reported, so the run never reached the upload.
            Assert.Equal(new[] { "Logging on to 'Local'..." }, steps);

            // Behind the login, the table goes to the service.
            var port = new Random().Next(40000, 50000);
            // The service starts holding OLD-1, which the table lacks, so the upload is expected
            // to remove it.
            var stored = new Dictionary<string, DTOPlmPartTimestamp> { ["OLD-1"] = new DTOPlmPartTimestamp { ManufacturerName = "Gone", MPN = "OLD-1" } };
            using (ServePartSync(port, stored))
            {
                // The client talks to the local listener under /plmsync; the session and version
                // strings are passed as given.
                var client = new PlmPartSyncClient("session", $"http://127.0.0.1:{port}/plmsync", "1.0");
                // PlmPartReader.ReadParts is a static method that takes the table and builds the
                // parts from its rows; it is invoked by reflection.
                var parts = ((IEnumerable<DTOPlmPart>)typeof(PlmPartSyncClientFactory).Assembly.GetType("ComponentSync.Core.PartSyncExecution.PlmPartReader")
                    .GetMethod("ReadParts").Invoke(null, new object[] { table })).ToList();
                // UploadParts is a private instance method whose fifth parameter is written back
                // into args[4] after Invoke.
                var upload = executorType.GetMethod("UploadParts", BindingFlags.NonPublic | BindingFlags.Instance);
                var args = new object[] { client, table.PlmInstanceId, parts, CancellationToken.None, null };
                upload.Invoke(executor, args);

                // The flag in args[4] is expected false after both rows upload with a non-empty
                // resistance.
                Assert.False((bool)args[4]);
                // OLD-1 has been removed and both table rows are stored, sorted here only for a
                // stable comparison.
                Assert.Equal(new[] { "CRCW0603-1K", "RC0603-10K" }, stored.Keys.OrderBy(k => k));
                Assert.Equal("Vishay", stored["CRCW0603-1K"].ManufacturerName);
            }
        }
    }
}
