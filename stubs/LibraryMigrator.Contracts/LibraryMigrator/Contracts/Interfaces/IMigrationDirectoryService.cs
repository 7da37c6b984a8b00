// Stand-in for the library migrator's contract LibraryMigrator.Contracts.Interfaces.IMigrationDirectoryService: the server look-ups of a migration.
using System.Collections.Generic;
using Rt_EDMS;

namespace LibraryMigrator.Contracts.Interfaces
{
    public interface IMigrationDirectoryService
    {
        IEDMS_Vault Vault { get; }

        FeatureAllowance GetFeatureAllowance();

        bool CheckLoginToServer();

        bool CheckLoginToServer(out string errorMessage);

        List<ComponentTypeTreeItem> GetAvailableComponentTypeList(ILibraryConfiguration[] configurationList);

        List<ValueSettingsComponentTemplate> GetAvailableComponentTemplateList();

        List<ValueSettingsString> GetAvailableComponentUniqueFieldList(ILibraryConfiguration[] configurationList);

        string GetItemNamingScheme(IULB_Folder folder, bool checkTemplateNamingScheme, out DataSource source);

        bool GetAssociatedComponentTemplate(string componentTypeName, out ValueSettingsComponentTemplate componentTemplate, out bool isAddedToCache);

        List<LifeCycleDefinition> GetAvailableLifeCycleDefinitionList(string contentTypeGuid);

        List<RevisionNamingScheme> GetAvailableRevisionNamingSchemeList(string contentTypeGuid);
    }
}
