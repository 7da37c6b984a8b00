// Stand-in for the library migration engine's service LibraryMigrator.Engine.Services.LifeCycleDefinitionManager: the engine is not rebuilt.
using System.Collections.Generic;
using LibraryMigrator.Contracts;

namespace LibraryMigrator.Engine.Services
{
    /// <summary>No server is connected here, so no life cycle definition is found.</summary>
    public class LifeCycleDefinitionManager
    {
        public List<LifeCycleDefinition> FindLifeCycleDefinitionList(string contentTypeGuid) => new List<LifeCycleDefinition>();
    }
}
