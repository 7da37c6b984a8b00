using System.Data.Common;
using System.Data.Entity;

namespace SelsaRix.UploaderWcfServiceLibrary.Db
{
    /// <summary>
    /// The uploader's SQLite database. The SQLite provider cannot create tables from the model, so
    /// the context creates the UploadFiles table itself when the file lacks it.
    /// </summary>
    public class UploaderDbContext : DbContext
    {
        private const string Schema = @"CREATE TABLE IF NOT EXISTS UploadFiles (
    Id INTEGER PRIMARY KEY AUTOINCREMENT,
    RequestId TEXT, SourceId TEXT, ParentId TEXT, BomDocumentId TEXT, BomDocumentType TEXT,
    ProjectName TEXT, FilePath TEXT, FileType TEXT, FileDelete INTEGER NOT NULL,
    Storage INTEGER NOT NULL, Status INTEGER NOT NULL, StorageId TEXT, StorageLink TEXT,
    DateAdded DATETIME NOT NULL, IsProcessed INTEGER NOT NULL,
    Configuration_SelsaRixUrl TEXT NOT NULL, Configuration_SelsaRixLogin TEXT NOT NULL,
    Configuration_SelsaRixPassword TEXT NOT NULL, Configuration_StorageToken TEXT NOT NULL)";

        static UploaderDbContext()
        {
            Database.SetInitializer<UploaderDbContext>(null);
        }

        public UploaderDbContext(DbConnection connection, bool contextOwnsConnection)
            : base(connection, contextOwnsConnection)
        {
            Database.ExecuteSqlCommand(Schema);
        }

        public DbSet<UploadFile> UploadFiles { get; set; }
    }
}
