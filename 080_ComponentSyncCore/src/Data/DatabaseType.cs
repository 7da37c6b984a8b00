/*
 * Kinds of database connection; OleDb, the first value, is the default.
 */
namespace ComponentSync.Core.Data
{
    public enum DatabaseType
    {
        OleDb,
        OdbcMySql
    }
}
