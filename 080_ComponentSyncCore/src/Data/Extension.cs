/*
 * Infers the database kind from the connection string and quotes names accordingly.
 */
using System.Data.Common;

namespace ComponentSync.Core.Data
{
    public static class Extension
    {
        public static DatabaseType GetDatabaseType(this DbConnection connection)
        {
            if (connection.ConnectionString.Contains("MSDASQL"))
            {
                return DatabaseType.OdbcMySql;
            }
            return DatabaseType.OleDb;
        }

        public static string GetDelimitedName(this DbConnection connection, string table)
        {
            // MySQL names pass unquoted; others are bracketed with ']' doubled, e.g. "a]b" becomes
            // "[a]]b]".
            return connection.GetDatabaseType() == DatabaseType.OdbcMySql ? (table ?? "") : ("[" + table?.Replace("]", "]]") + "]");
        }
    }
}
