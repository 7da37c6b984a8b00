using InteractiveProperties.LibraryMigrator.View.ViewModels;
using LibraryMigrator.Contracts;
using LibraryMigrator.Contracts.Interfaces;
using System.Collections.Generic;

namespace InteractiveProperties.LibraryMigrator.View.Services.Interfaces
{
    /// <summary>
    /// Supplies the option lists and server choices for the library configuration settings.
    /// </summary>
    public interface IUIService
    {
        List<AvailableComponentTypeViewModel> GetAvailableComponentTypeList(ILibraryConfiguration[] configurationList);

        List<ValueSettingsComponentTemplate> GetAvailableComponentTemplateList();

        List<ValueSettingsString> GetAvailableComponentUniqueFieldList(ILibraryConfiguration[] configurationList);

        /// <summary>
        /// Returns false when no choice is made; the out value is then not to be used.
        /// </summary>
        bool ChooseComponentTypeFromServer(out ValueSettingsString componentType);

        /// <summary>
        /// isAddedToCache reports whether the chosen template was added to the local cache during
        /// the choice.
        /// </summary>
        bool ChooseComponentTemplateFromServer(out ValueSettingsComponentTemplate componentTemplate, out bool isAddedToCache);

        /// <summary>
        /// checkTemplateNamingScheme selects whether the naming scheme returned with the folder is
        /// meant for component templates.
        /// </summary>
        bool ChooseFolderPathFromServer(bool checkTemplateNamingScheme, out ValueSettingsString folderPath, out ValueSettingsString namingScheme);

        /// <summary>
        /// Looks up the template linked to the named component type; returns false when none is
        /// found.
        /// </summary>
        bool GetAssociatedComponentTemplate(string componentTypeName, out ValueSettingsComponentTemplate componentTemplate, out bool isAddedToCache);

        /// <summary>
        /// Gets all available lifecycle definitions from server or cached ones if parts management is offline.
        /// </summary>
        /// <param name="contentTypeGuid"></param>
        /// <returns></returns>
        List<LifeCycleDefinition> GetAvailableLifeCycleDefinitionList(string contentTypeGuid);

        /// <summary>
        /// Gets all available revision naming schemes from server or cached ones if parts management is offline.
        /// </summary>
        /// <param name="contentTypeGuid"></param>
        /// <returns></returns>
        List<RevisionNamingScheme> GetAvailableRevisionNamingSchemeList(string contentTypeGuid);

        /// <summary>
        /// Checks if the service connection can be established.
        /// </summary>
        ///  <param name="errorMessage"></param>
        /// <returns></returns>
        bool CheckLoginToServer(out string errorMessage);

        /// <summary>
        /// Returns a value which determines which features should be included
        /// </summary>
        /// <returns></returns>
        FeatureAllowance GetFeatureAllowance();
    }
}
