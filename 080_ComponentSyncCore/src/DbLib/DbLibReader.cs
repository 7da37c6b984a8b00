/*
 * Parses a DbLib INI file into a connection string and per-table field mappings. DatabaseLinks
 * supplies the connection string, optionally with its data source replaced by a library path.
 * Enabled TableN sections become table mappings, and each FieldMapN Options value is split into
 * pairs by FieldMapSectionData and joined to its table by name. Same-name field-to-parameter
 * mappings are dropped.
 */
namespace ComponentSync.Core.DbLib
{
    using IniParser;
    using IniParser.Model;

    using System;
    using System.Collections.Generic;
    using System.Data.OleDb;
    using System.IO;
    using System.Linq;
    using System.Text.RegularExpressions;

    /// <summary>
    ///     Provides methods for reading DbLib files.
    /// </summary>
    public static class DbLibReader
    {
        private const string PredefinedParameterLeftQuote = "[";
        private const string PredefinedParameterRightQuote = "]";

        /// <summary>
        /// Matches Table1, Table12 and so on, but not Table0 or Table01.
        /// </summary>
        private static readonly Regex TableSectionRegex = new Regex("^Table[1-9][0-9]*$");
        private static readonly Regex FieldMapSectionRegex = new Regex("^FieldMap[1-9][0-9]*$");
        /// <summary>
        /// Only lines that begin with ';' are treated as comments.
        /// </summary>
        private static readonly Regex CommentRegex = new Regex("^;.*");

        /// <summary>
        ///     Reads the DbLib database library.
        /// </summary>
        /// <param name="dbLibFileName">The path to the DbLib file.</param>
        /// <returns>Mappings between the tables and data fields.</returns>
        public static DbLibData LoadFromFile(string dbLibFileName)
        {
            var fileParser = new FileIniDataParser();
            fileParser.Parser.Configuration.CommentRegex = CommentRegex;
            var data = fileParser.ReadFile(dbLibFileName);
            var dbLibData = new DbLibData();
            var ini = data.Sections["DatabaseLinks"];
            dbLibData.DatabaseConnectionString = ini["ConnectionString"];

            // A non-blank LibraryDatabaseType means the data source comes from LibraryDatabasePath
            // rather than from the stored connection string.
            if (!string.IsNullOrWhiteSpace(ini["LibraryDatabaseType"]))
            {
                var path = ini["LibraryDatabasePath"];
                if (ini["DatabasePathRelative"] == "1")
                {
                    // A relative path is resolved against the DbLib file's own folder, e.g.
                    // "db\parts.mdb" next to "libs\a.DbLib" gives the full path of
                    // "libs\db\parts.mdb".
                    path = Path.GetFullPath(Path.Combine(Path.GetDirectoryName(dbLibFileName) ?? string.Empty, path));
                }
                var newConnectionString = new OleDbConnectionStringBuilder(dbLibData.DatabaseConnectionString)
                {
                    DataSource = path
                };
                dbLibData.DatabaseConnectionString = newConnectionString.ToString();
            }

            var tableSections = data.Sections.Where(s => TableSectionRegex.IsMatch(s.SectionName));
            var fieldMap = data.Sections.Where(s => FieldMapSectionRegex.IsMatch(s.SectionName))
                .Select(s => new FieldMapSectionData(s.Keys["Options"]))
                .ToArray();
            var tableMappings = new List<DbLibTableMapping>();
            foreach (var tableSection in tableSections)
            {
                // Only the exact text "True" enables a table.
                if (tableSection.Keys["Enabled"] == "True")
                {
                    var dbLibTableMapping = new DbLibTableMapping
                    {
                        SchemaName = tableSection.Keys["SchemaName"],
                        TableName = tableSection.Keys["TableName"],
                    };
                    if (tableSection.Keys["UserWhere"] == "1")
                        dbLibTableMapping.WhereClause = tableSection.Keys["UserWhereText"];

                    var fieldMappings = new List<DbLibFieldMapping>();
                    // Field maps are joined by table name alone, ignoring schema.
                    foreach (var field in fieldMap.Where(d => d.TableName == dbLibTableMapping.TableName))
                    {
                        var fieldMapping = new DbLibFieldMapping
                        {
                            FieldName = field.FieldName,
                            IsPrimaryKey = field.Keys["FieldType"] == "0"
                        };
                        var parameterName = field.Keys["ParameterName"];
                        if (!string.IsNullOrEmpty(parameterName))
                        {
                            // A parameter counts as predefined if it starts with '[' or ends with
                            // ']'; the brackets are then trimmed, so "[Title]" becomes Title.
                            fieldMapping.IsPredefined = parameterName.StartsWith(PredefinedParameterLeftQuote) ||
                                                        parameterName.EndsWith(PredefinedParameterRightQuote);
                            fieldMapping.ParameterName =
                                parameterName.TrimStart(PredefinedParameterLeftQuote.ToCharArray())
                                    .TrimEnd(PredefinedParameterRightQuote.ToCharArray());
                        }
                        // A field whose parameter equals its own name adds nothing beyond the
                        // default same-name mapping unless it is a key or predefined. A field
                        // without a parameter keeps a null ParameterName, so it is kept as a
                        // skipped mapping.
                        if (fieldMapping.FieldName != fieldMapping.ParameterName || fieldMapping.IsPrimaryKey || fieldMapping.IsPredefined)
                        {
                            fieldMappings.Add(fieldMapping);
                        }
                    }
                    dbLibTableMapping.FieldMappings = fieldMappings.ToArray();
                    tableMappings.Add(dbLibTableMapping);
                }
            }
            dbLibData.TableMappings = tableMappings.ToArray();
            return dbLibData;
        }

        private class FieldMapSectionData
        {
            private const char OptionsSeparator = '|';
            private const char KeyValueSeparator = '=';

            public FieldMapSectionData(string value)
            {
                Keys = new KeyDataCollection();
                // Options look like "TableNameOnly=Parts|FieldNameOnly=Id|FieldType=0"; a pair
                // without '=' makes keyValue[1] throw, and text after a second '=' is dropped.
                foreach (var kv in value.Split(OptionsSeparator))
                {
                    var keyValue = kv.Split(KeyValueSeparator);
                    Keys.AddKey(keyValue[0], keyValue[1]);
                }
                TableName = Keys["TableNameOnly"];
                FieldName = Keys["FieldNameOnly"];
            }

            public string TableName { get; }

            public string FieldName { get; }

            public KeyDataCollection Keys { get; }
        }
    }
}
