/*
 * Reads a table through a connection from DbConnectionHelper, building one select statement whose
 * row cap uses TOP for OleDb and LIMIT for the MySQL ODBC case. The open reader, command and
 * connection are handed to the returned DataSourceTableData together with the header names and a
 * lazy row sequence. Rows are therefore only pulled from the reader while that object is
 * enumerated.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;

namespace ComponentSync.Core.Data
{
    public class DbDataSourceTableDataLoader : DataSourceTableDataLoader
    {
        public DbDataSourceTableDataLoader(string oleDbConnectionString, string tableName)
            : base(tableName)
        {
            ConnectionString = oleDbConnectionString;
        }

        public string ConnectionString { get; }

        public override DataSourceTableData LoadData(string[] columnNames = null, int? maxCount = null)
        {
            // Null means all columns, but an explicitly empty array is rejected.
            if (columnNames?.Length == 0)
            {
                throw new ArgumentException("Value cannot be an empty collection.", nameof(columnNames));
            }
            var connection = DbConnectionHelper.CreateDbConnection(ConnectionString);
            IDbCommand command = null;
            IDataReader reader = null;
            try
            {
                connection.Open();
                command = connection.CreateCommand();

                // mysql don't support top keyword
                var isMySql = connection.GetDatabaseType() == DatabaseType.OdbcMySql;
                // For maxCount 5 and columns {"Id"}, OleDb gives "select top 5 [Id] from [Parts] "
                // while MySQL gives "select  Id from Parts limit 5"; a null or non-positive
                // maxCount adds no cap.
                command.CommandText = String.Format(
                    "select {0} {1} from {2} {3}",
                    isMySql ? "" : (maxCount > 0 ? "top " + maxCount : ""),
                    columnNames == null
                        ? "*"
                        : String.Join(", ",
                            columnNames
                                .Select(c => connection.GetDelimitedName(c) ?? "")
                                .ToList()),
                    connection.GetDelimitedName(TableName),
                    isMySql ? (maxCount > 0 ? "limit " + maxCount : "") : "");
                reader = command.ExecuteReader();

                var header = new List<string>(reader.FieldCount);
                for (var i = 0; i < reader.FieldCount; i++)
                {
                    header.Add(reader.GetName(i));
                }

                return new DataSourceTableData(header.ToArray(), GetRows(reader), reader, command, connection);
            }
            catch
            {
                // Only on failure are the resources released here; on success they belong to the
                // returned object.
                reader?.Dispose();
                command?.Dispose();
                connection?.Dispose();

                throw;
            }
        }

        private static IEnumerable<object[]> GetRows(IDataReader reader)
        {
            var buffer = new object[reader.FieldCount];

            while (reader.Read())
            {
                reader.GetValues(buffer);
                // GetValues refills the same buffer for every row, so each yielded row gets its
                // own copy.
                var copyBuffer = new object[buffer.Length];
                buffer.CopyTo(copyBuffer, 0);

                yield return copyBuffer;
            }
        }
    }
}
