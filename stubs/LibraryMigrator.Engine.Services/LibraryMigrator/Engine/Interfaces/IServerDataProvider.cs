// Stand-in for the library migration engine's interface LibraryMigrator.Engine.Interfaces.IServerDataProvider.
using System.Collections.Generic;
using LibraryMigrator.Contracts;
using LibraryMigrator.Engine.Services;

namespace LibraryMigrator.Engine.Interfaces
{
    public interface IServerDataProvider
    {
        LifeCycleDefinitionManager GetLifeCycleDefinitionManager();

        RevisionNamingSchemeManager GetRevisionNamingSchemeManager();

        List<ComponentTypeTreeItem> GetComponentTypeList();

        List<ValueSettingsComponentTemplate> GetComponentTemplateList();
    }
}
