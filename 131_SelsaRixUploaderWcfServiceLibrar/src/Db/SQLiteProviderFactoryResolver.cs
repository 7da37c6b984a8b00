using System.Data.Common;
using System.Data.Entity.Infrastructure;
using System.Data.SQLite;

namespace SelsaRix.UploaderWcfServiceLibrary.Db
{
    /// <summary>
    /// Tells Entity Framework the provider factory of a SQLite connection, which the .NET Standard
    /// build of System.Data.SQLite (the one with this machine's native library) does not report.
    /// </summary>
    internal class SQLiteProviderFactoryResolver : IDbProviderFactoryResolver
    {
        public DbProviderFactory ResolveProviderFactory(DbConnection connection)
        {
            return connection is SQLiteConnection ? SQLiteFactory.Instance : DbProviderFactories.GetFactory(connection);
        }
    }
}
