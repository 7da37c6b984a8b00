/*
 * Front-end service for the migrator views that passes most calls straight to the injected
 * IMigrationDirectoryService, so views never hold that service directly. It adds two pieces of
 * logic of its own. ChooseFolderPathFromServer checks the server login, opens the design-data
 * folder browser and returns the chosen folder together with an optional naming scheme.
 * BuildComponentTypeTree turns the flat server component-type hierarchy into view models whose
 * values are backslash-joined paths.
 */
using System.Collections.Generic;
using System.Linq;
using Melnotro.Dxp;
using InteractiveProperties.LibraryMigrator.View.Services.Interfaces;
using InteractiveProperties.LibraryMigrator.View.ViewModels;
using LibraryMigrator.Contracts;
using LibraryMigrator.Contracts.Interfaces;
using Rt_EDesignData;
using Rt_EDMS;

namespace InteractiveProperties.LibraryMigrator.View.Services
{
		internal class UIService : IUIService
		{
				private readonly IMigrationDirectoryService dirService;

				public UIService(IMigrationDirectoryService migrationDirectoryService)
				{
						this.dirService = migrationDirectoryService;
				}

				public List<AvailableComponentTypeViewModel> GetAvailableComponentTypeList(ILibraryConfiguration[] configurationList)
				{
						var availableTypeList = dirService.GetAvailableComponentTypeList(configurationList);
						// BuildComponentTypeTree is lazy; ToList runs it here, so the whole tree
						// is built before the list is returned.
						return BuildComponentTypeTree(availableTypeList, string.Empty).ToList();
				}

				public List<ValueSettingsComponentTemplate> GetAvailableComponentTemplateList()
				{
						return dirService.GetAvailableComponentTemplateList();
				}

				public List<ValueSettingsString> GetAvailableComponentUniqueFieldList(ILibraryConfiguration[] configurationList)
				{
						return dirService.GetAvailableComponentUniqueFieldList(configurationList);
				}

				public bool ChooseComponentTypeFromServer(out ValueSettingsString componentType)
				{
						return Utils.ChooseComponentTypeFromServer(dirService, out componentType);
				}

				public bool ChooseComponentTemplateFromServer(out ValueSettingsComponentTemplate componentTemplate, out bool isAddedToCache)
				{
						return Utils.ChooseComponentTemplateFromServer(dirService, out componentTemplate, out isAddedToCache);
				}

				/// <summary>
				/// Returns false, leaving both outputs null, when the login check fails or the
				/// browse dialog reports cancel or gives no folder. On true, folderPath is set,
				/// while namingScheme stays null if the folder has no naming scheme.
				/// </summary>
				public bool ChooseFolderPathFromServer(bool checkTemplateNamingScheme, out ValueSettingsString folderPath, out ValueSettingsString namingScheme)
				{
						// Both outputs are cleared first so every early return leaves them null.
						folderPath = null;
						namingScheme = null;

						if (!dirService.CheckLoginToServer())
						{
								return false;
						}

						var eDesignDataClient = Utils.GetEDesignDataServer();
						var guiActions = eDesignDataClient.GetGUIActions();
						string selectedDirGuid = null;
						IULB_Folder selectedFolder = null;
						// A false result from BrowseFolders and a null selected folder are both
						// treated as cancel.
						if (!guiActions.BrowseFolders(dirService.Vault, string.Empty, string.Empty, null, ref selectedFolder, ref selectedDirGuid, string.Empty) || (selectedFolder == null))
						{
								return false;
						}

						// The stored folder value is the GUID string returned by the dialog, not a
						// display path; it is marked as user-chosen and editable.
						var selectedFolderPath = new ValueSettingsString(selectedDirGuid)
						{
								Source = DataSource.User,
								IsReadOnly = false,
						};

						folderPath = selectedFolderPath;

						string selectedNamingScheme;
						// The directory service also reports where the scheme came from, and that
						// source is stored on the value so the UI can tell folder and template
						// schemes apart.
						selectedNamingScheme = dirService.GetItemNamingScheme(selectedFolder, checkTemplateNamingScheme, out DataSource source);
						if (!string.IsNullOrEmpty(selectedNamingScheme))
						{
								var selectedItemNamingScheme = new ValueSettingsString(selectedNamingScheme)
								{
										Source = source,
										IsReadOnly = false
								};

								namingScheme = selectedItemNamingScheme;
						}

						return true;
				}

				public bool GetAssociatedComponentTemplate(string componentTypeName, out ValueSettingsComponentTemplate componentTemplate, out bool isAddedToCache)
				{
						return dirService.GetAssociatedComponentTemplate(componentTypeName, out componentTemplate, out isAddedToCache);
				}

				public List<LifeCycleDefinition> GetAvailableLifeCycleDefinitionList(string contentTypeGuid)
				{
						return dirService.GetAvailableLifeCycleDefinitionList(contentTypeGuid);
				}

				public List<RevisionNamingScheme> GetAvailableRevisionNamingSchemeList(string contentTypeGuid)
				{
						return dirService.GetAvailableRevisionNamingSchemeList(contentTypeGuid);
				}

				public bool CheckLoginToServer(out string errorMessage)
				{
						return dirService.CheckLoginToServer(out errorMessage);
				}

				public FeatureAllowance GetFeatureAllowance()
				{
						return dirService.GetFeatureAllowance();
				}

				/// <summary>
				/// Recursively yields one view model per item, with children built eagerly by
				/// ToList at each level; a null list yields nothing. Example: parent "Resistors"
				/// with child "SMD" gives Value "Resistors\SMD" and Hrid "SMD".
				/// </summary>
				internal static IEnumerable<AvailableComponentTypeViewModel> BuildComponentTypeTree(IEnumerable<ComponentTypeTreeItem> types, string parentValue)
				{
						if (types != null)
						{
								foreach (var item in types)
								{
										// The separator is added only when a parent path exists,
										// so top-level items have no leading backslash.
										var value = parentValue + (string.IsNullOrEmpty(parentValue) ? string.Empty : "\\") + item.Name;
										yield return new AvailableComponentTypeViewModel()
										{
												Value = new ValueSettingsString(value),
												Hrid = item.Name,
												Children = BuildComponentTypeTree(item.Children, value).ToList()
										};
								}
						}
				}
		}
}
