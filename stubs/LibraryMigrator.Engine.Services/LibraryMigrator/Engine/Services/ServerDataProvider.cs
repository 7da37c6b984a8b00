// Stand-in for the library migration engine's service LibraryMigrator.Engine.Services.ServerDataProvider: the engine is not rebuilt.
using System.Collections.Generic;
using LibraryMigrator.Contracts;
using LibraryMigrator.Engine.Interfaces;

namespace LibraryMigrator.Engine.Services
{
    /// <summary>No server is connected here, so the server holds no types, templates, life cycles or naming schemes.</summary>
    public class ServerDataProvider : IServerDataProvider
    {
        public LifeCycleDefinitionManager GetLifeCycleDefinitionManager() => new LifeCycleDefinitionManager();

        public RevisionNamingSchemeManager GetRevisionNamingSchemeManager() => new RevisionNamingSchemeManager();

        public List<ComponentTypeTreeItem> GetComponentTypeList() => new List<ComponentTypeTreeItem>();

        public List<ValueSettingsComponentTemplate> GetComponentTemplateList() => new List<ValueSettingsComponentTemplate>();
    }
}
