// Stand-in for the library migration engine's service LibraryMigrator.Engine.Services.RevisionNamingSchemeManager: the engine is not rebuilt.
using System.Collections.Generic;
using LibraryMigrator.Contracts;

namespace LibraryMigrator.Engine.Services
{
    /// <summary>No server is connected here, so no revision naming scheme is found.</summary>
    public class RevisionNamingSchemeManager
    {
        public List<RevisionNamingScheme> FindRevisionNamingSchemeList(string contentTypeGuid) => new List<RevisionNamingScheme>();
    }
}
