// Stand-in for the library migration engine's service LibraryMigrator.Engine.Services.MigrationDirectoryService: the engine is not rebuilt.
using System.Collections.Generic;
using LibraryMigrator.Contracts;
using LibraryMigrator.Contracts.Interfaces;
using Rt_EDMS;

namespace LibraryMigrator.Engine.Services
{
    /// <summary>No server is connected here: the login check fails, so nothing is allowed or found.</summary>
    public class MigrationDirectoryService : IMigrationDirectoryService
    {
        public IEDMS_Vault Vault => null;

        public FeatureAllowance GetFeatureAllowance() => FeatureAllowance.Empty;

        public bool CheckLoginToServer() => false;

        public bool CheckLoginToServer(out string errorMessage)
        {
            errorMessage = "Not connected to a server.";
            return false;
        }

        public List<ComponentTypeTreeItem> GetAvailableComponentTypeList(ILibraryConfiguration[] configurationList) => new List<ComponentTypeTreeItem>();

        public List<ValueSettingsComponentTemplate> GetAvailableComponentTemplateList() => new List<ValueSettingsComponentTemplate>();

        public List<ValueSettingsString> GetAvailableComponentUniqueFieldList(ILibraryConfiguration[] configurationList) => new List<ValueSettingsString>();

        public string GetItemNamingScheme(IULB_Folder folder, bool checkTemplateNamingScheme, out DataSource source)
        {
            source = DataSource.Default;
            return string.Empty;
        }

        public bool GetAssociatedComponentTemplate(string componentTypeName, out ValueSettingsComponentTemplate componentTemplate, out bool isAddedToCache)
        {
            componentTemplate = null;
            isAddedToCache = false;
            return false;
        }

        public List<LifeCycleDefinition> GetAvailableLifeCycleDefinitionList(string contentTypeGuid) => new List<LifeCycleDefinition>();

        public List<RevisionNamingScheme> GetAvailableRevisionNamingSchemeList(string contentTypeGuid) => new List<RevisionNamingScheme>();
    }
}
