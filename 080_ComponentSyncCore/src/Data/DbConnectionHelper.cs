/*
 * Opens database connections from OleDb-style connection strings. It uses ODBC when the string
 * contains the MSDASQL marker and OleDb otherwise. CheckConnection tests a string by opening and
 * disposing such a connection, and returns any failure through its out parameter instead of
 * throwing.
 */
using System;
using System.Data.Common;
using System.Data.OleDb;
using System.Data.Odbc;

namespace ComponentSync.Core.Data
{
    public static class DbConnectionHelper
    {
        public const string OdbcMarker = "MSDASQL";

        public static DbConnection CreateDbConnection(string connectionString)
        {
            // The test is a case-sensitive substring match anywhere in the string, so any key or
            // value containing the marker selects ODBC.
            if (connectionString.Contains(OdbcMarker))
            {
                return new OdbcConnection(OleDbToOdbcConnectionString(connectionString));
            }
            return new OleDbConnection(connectionString);
        }

        public static bool CheckConnection(string connectionString, out Exception exception)
        {
            exception = null;
            try
            {
                using (var conn = CreateDbConnection(connectionString))
                {
                    conn.Open();
                }

                return true;
            }
            catch (Exception ex)
            {
                exception = ex;
            }

            return false;
        }

        private static string OleDbToOdbcConnectionString(string oleDbConnectionString)
        {
            // workaround of "Unable to decipher library file" error
            oleDbConnectionString = oleDbConnectionString.Replace("Password", "PWD");
            // Renaming is plain case-sensitive text substitution, e.g. "Data Source=parts;User
            // ID=u" becomes "DSN=parts;UID=u", before the ODBC builder parses and re-emits it.
            oleDbConnectionString = oleDbConnectionString.Replace("User ID", "UID");
            oleDbConnectionString = oleDbConnectionString.Replace("Data Source", "DSN");

            var builder = new OdbcConnectionStringBuilder(oleDbConnectionString);
            return builder.ConnectionString;
        }
    }
}
