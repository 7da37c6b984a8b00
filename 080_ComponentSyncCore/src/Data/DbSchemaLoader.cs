/*
 * Lists the tables and views of a database with their columns. It reads the provider's "Tables"
 * schema collection, then runs a schema-only select for each table or view to get its column
 * names. One connection, opened once, serves every query and is disposed at the end.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;

namespace ComponentSync.Core.Data
{
    public static class DbSchemaLoader
    {
        public static DbTableInfo[] LoadSchema(string oleDbConnectionString)
        {
            using (var conn = DbConnectionHelper.CreateDbConnection(oleDbConnectionString))
            {
                conn.Open();
                var dbSchema = conn.GetSchema("Tables");
                if (dbSchema == null)
                    return new DbTableInfo[0];

                var tables = new List<DbTableInfo>();
                foreach (DataRow tableRow in dbSchema.Rows)
                {
                    // Table types are compared upper-cased, so "view" and "VIEW" both pass; any
                    // other type is skipped.
                    var tableType = tableRow["TABLE_TYPE"]?.ToString()?.ToUpper();
                    if (new[] { "TABLE", "VIEW" }.Contains(tableType))
                    {
                        // Providers name the schema column TABLE_SCHEMA or TABLE_SCHEM, so
                        // whichever exists is read; Schema is null if neither exists or the value
                        // is not a string.
                        var table = new DbTableInfo
                        {
                            Schema = new[] { "TABLE_SCHEMA", "TABLE_SCHEM" }.Where(tableRow.Table.Columns.Contains).Select(c => tableRow[c] as string).FirstOrDefault(),
                            Name = tableRow["TABLE_NAME"].ToString(),
                            Description = tableRow.Table.Columns.Cast<DataColumn>().Any(a => a.ColumnName == "DESCRIPTION")
                                ? tableRow["DESCRIPTION"].ToString()
                                : ""
                        };
                        var command = conn.CreateCommand();
                        command.CommandText = "select * from " + conn.GetDelimitedName(table.Name);

                        using (command)
                        using (var reader = command.ExecuteReader(CommandBehavior.SchemaOnly))
                        {
                            var columnsSchema = reader.GetSchemaTable();
                            // A missing schema table ends the whole load with an empty array.
                            if (columnsSchema == null)
                                return new DbTableInfo[0];
                            var nameCol = columnsSchema.Columns["ColumnName"];
                            table.ColumnNames = columnsSchema.Rows.Cast<DataRow>()
                                .Select(r => r[nameCol].ToString())
                                .ToArray();
                        }

                        tables.Add(table);
                    }
                }
                return tables.ToArray();
            }
        }
    }
}
