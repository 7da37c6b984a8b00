using System;
using System.Data.Common;
using System.Data.OleDb;
using System.Globalization;
using System.IO;

namespace ComponentSync.Core.Data
{
    /// <summary>
    ///     Helper class for working with <see cref="OleDbConnection" />'s connection strings.
    /// </summary>
    public static class OleDbConnectionStringBuilderHelper
    {
        private const string JetOleDbProvider = "Microsoft.Jet.OLEDB";
        private const string AccessOleDbProvider = "Microsoft.ACE.OLEDB.12.0";

        private const string ExtendedPropertiesKey = "Extended Properties";
        /// <summary>
        /// Both Excel settings treat the first row as the header (HDR=Yes) and read mixed columns
        /// as text (IMEX=1). CSV is read as comma-delimited with a header row.
        /// </summary>
        private const string Excel2003ExtendedProperties = "Excel 8.0; HDR=Yes; IMEX=1";
        private const string ExcelExtendedProperties = "Excel 12.0 XML; HDR=Yes; IMEX=1";
        private const string CsvExtendedProperties = "text;HDR=Yes;FMT=Delimited(,)";

        /// <summary>
        ///     Creates the connection string for specified data source and its type.
        /// </summary>
        /// <param name="path">The path to the data source.</param>
        /// <param name="fileFileDataSourceType">Type of the data source.</param>
        /// <returns></returns>
        public static string CreateConnectionStringForPath(string path,
            FileDataSourceType fileFileDataSourceType)
        {
            // The same provider is used for every type. For Access the provider and path alone are
            // enough, and no extended properties are set.
            var connectionStringBuilder = new OleDbConnectionStringBuilder
            {
                Provider = AccessOleDbProvider,
                DataSource = path
            };
            switch (fileFileDataSourceType)
            {
                case FileDataSourceType.Excel:
                    connectionStringBuilder[ExtendedPropertiesKey] = ExcelExtendedProperties;
                    break;
                case FileDataSourceType.Excel2003:
                    connectionStringBuilder[ExtendedPropertiesKey] = Excel2003ExtendedProperties;
                    break;
                case FileDataSourceType.Csv:
                    connectionStringBuilder[ExtendedPropertiesKey] = CsvExtendedProperties;
                    break;
            }

            return connectionStringBuilder.ToString();
        }

        /// <summary>
        ///     Tries to detect the data source type at the path.
        /// </summary>
        /// <param name="path">The path.</param>
        /// <returns></returns>
        public static FileDataSourceType TryDetectDatabaseType(string path)
        {
            // The type is chosen only by extension, compared without regard to case. Any existing
            // folder counts as CSV, and a path that does not exist is Unknown.
            if (File.Exists(path))
            {
                var extension = Path.GetExtension(path);
                if (string.IsNullOrEmpty(extension))
                {
                    return FileDataSourceType.Unknown;
                }
                switch (extension.ToLower(CultureInfo.InvariantCulture))
                {
                    case ".xls":
                        return FileDataSourceType.Excel2003;
                    case ".xlsx":
                        return FileDataSourceType.Excel;
                    case ".mdb":
                        return FileDataSourceType.Access;
                    case ".csv":
                        return FileDataSourceType.Csv;
                }
                return FileDataSourceType.Unknown;
            }
            if (Directory.Exists(path))
            {
                return FileDataSourceType.Csv;
            }

            return FileDataSourceType.Unknown;
        }

        /// <summary>
        ///     Tries to update connection string to allow opening the database.
        /// </summary>
        /// <param name="oleDbConnectionString">The initial OleDb connection string.</param>
        /// <param name="fixedOleDbConnectionString">
        ///     When this method returns, contains the upgraded OleDb connection string, if the
        ///     upgrade succeeded; otherwise null.
        /// </param>
        /// <returns></returns>
        public static bool TryUpgradeConnectionString(string oleDbConnectionString,
            out string fixedOleDbConnectionString)
        {
            fixedOleDbConnectionString = null;

            var oleDbConnectionStringBuilder = new OleDbConnectionStringBuilder(oleDbConnectionString);
            // Only Jet providers are upgraded. Other providers are re-checked unchanged, so an
            // upgrade can succeed without any change to the string.
            if (oleDbConnectionStringBuilder.Provider.ToLower()
                .Contains(JetOleDbProvider.ToLower()))
            {
                oleDbConnectionStringBuilder.Provider = AccessOleDbProvider;
            }

            if (DbConnectionHelper.CheckConnection(oleDbConnectionStringBuilder.ToString(), out Exception _))
            {
                fixedOleDbConnectionString = oleDbConnectionStringBuilder.ToString();
                return true;
            }

            return false;
        }
    }
}
