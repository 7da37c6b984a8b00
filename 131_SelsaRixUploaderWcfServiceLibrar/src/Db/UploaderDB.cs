/*
 * Lazily opens one Entity Framework 6 context over the SQLite file uploader.db under BasePath, and
 * registers the SQLite provider with Entity Framework. DbFactory creates the folder, builds the
 * connection string and caches the context on the first read of Uploader. SQLiteDbConfiguration
 * supplies the connection factory and provider services that the context relies on.
 * UploadConfiguration holds the remote login and storage settings that each upload record carries.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Data.Common;
using System.Data.Entity;
using System.Data.Entity.Infrastructure;
using System.Data.SQLite;
using System.Data.SQLite.EF6;
using System.IO;
using SelsaRix.InternalLogger;

namespace SelsaRix.UploaderWcfServiceLibrary.Db
{
    public static class DbFactory
    {
        /// <summary>
        /// Set on the first successful read of Uploader and returned on every later read; a failed
        /// creation leaves it null, so the next read tries again.
        /// </summary>
        private static UploaderDbContext _uploaderDb;

        public static string BasePath
        {
            get;
            set;
        }

        public static UploaderDbContext Uploader
        {
            get
            {
                if (_uploaderDb == null)
                {
                    try
                    {
                        // With an empty BasePath no folder is made, and the file resolves against
                        // the current directory as plain "uploader.db".
                        if (!string.IsNullOrEmpty(BasePath))
                        {
                            Directory.CreateDirectory(BasePath);
                        }
                        var dbPath = Path.Combine(BasePath, "uploader.db");

                        var sqLiteBuilder = new SQLiteConnectionStringBuilder { DataSource = dbPath };
                        DbConnection connection = new SQLiteConnection(sqLiteBuilder.ConnectionString);

                        // Passing true hands the connection to the context, which disposes it
                        // along with itself.
                        _uploaderDb = new UploaderDbContext(connection, true);
                    }
                    catch (System.Exception ex)
                    {
                        Log.Error(ex, "DbFactory.UploaderContext. Error creating Uploader Db connection");
                        throw;
                    }
                }

                return _uploaderDb;
            }
        }

        /// <summary>
        /// Default location under the roaming application data folder; UploaderService.Init
        /// replaces it with a LOCALAPPDATA path, which only takes effect if done before the first
        /// read of Uploader.
        /// </summary>
        static DbFactory()
        {
            BasePath = Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData), "SelsaRix");
        }
    }

    /// <summary>
    /// Mapped as a complex type, so its four required values are stored as columns of the entity
    /// that holds it rather than in a table of their own.
    /// </summary>
    [ComplexType]
    public class UploadConfiguration
    { 
        [Required]
        public string SelsaRixUrl { get; set; }

        [Required]
        public string SelsaRixLogin { get; set; }

        [Required]
        public string SelsaRixPassword { get; set; }

        [Required]
        public string StorageToken { get; set; }
    }

    public class SQLiteConnectionFactory : IDbConnectionFactory
    {
        public DbConnection CreateConnection(string nameOrConnectionString)
        {
            return new System.Data.SQLite.SQLiteConnection(nameOrConnectionString);
        }
    }

    internal class SQLiteDbConfiguration : DbConfiguration
    {
        public SQLiteDbConfiguration()
        {
            SetDefaultConnectionFactory(new SQLiteConnectionFactory());
            SetProviderFactoryResolver(new SQLiteProviderFactoryResolver());
            SetProviderFactory("System.Data.SQLite", SQLiteFactory.Instance);
            SetProviderFactory("System.Data.SQLite.EF6", SQLiteProviderFactory.Instance);
            SetProviderServices("System.Data.SQLite", (System.Data.Entity.Core.Common.DbProviderServices)SQLiteProviderFactory.Instance.GetService(typeof(System.Data.Entity.Core.Common.DbProviderServices)));
        }
    }
}
