/*
 * Starts library and component actions by sending text commands to other modules through the
 * message router, with parameters written as pipe-separated key=value pairs. Library and component
 * creation send at once. Template, footprint and symbol creation first resolve a target folder in
 * the current vault. For footprints and symbols that folder comes from server settings when they
 * are set, and otherwise from fixed defaults. If the folder cannot be found an error is shown and
 * nothing is sent.
 */
using System;
using System.Threading.Tasks;
using Melnotro.WSM.Dialogs.LibraryDialog.Helpers;
using Melnotro.WSM.Dialogs.LibraryDialog.Interfaces;
using Melnotro.WSM.Dialogs.Properties;
using DXP;
using RT_ClientServerInterface;

namespace Melnotro.WSM.Dialogs.LibraryDialog.Services
{
    internal static class ModuleCommandSender
    {
        private const string DefaultTemplatesFolderPath = @"Managed Content\Templates\Component Templates";
        private const string DefaultSymbolsFolderPath = @"Components\Models\Symbols";
        private const string DefaultFootprintsFolderPath = @"Components\Models\Footprints";

        private const string OpenObjectModuleCommand = "WorkspaceManager:OpenObject";
        private const string AddNewModuleCommand = "VaultExplorer:AddNewModel";
        private const string OpenObjectParameters = "ObjectKind=NewAnything|Kind={0}";
        private const string MigrateLibraryModuleCommand = "LibraryMigrator:MigrateLibraryList";
        private const string ComponentKind = "CmpLib";

        private const string ComponentTemplateContentType = "D26647D6-2546-4945-852E-CDE06B7E55AD";
        private const string FootprintContentType = "CB09A478-E317-11DF-B822-12313F0024A2";
        private const string SymbolContentType = "CB22DA24-E317-11DF-B822-12313F0024A2";

        /// <summary>
        /// Created and initialized on first use, then kept for the life of the process, so settings
        /// read at that point are not reread if the connection changes later.
        /// </summary>
        private static readonly Lazy<IVaultSettingsStorage> settingsStorage =
            new Lazy<IVaultSettingsStorage>(() =>
                                                             {
                var storage = new VaultSettingsStorage();
                                                                storage.Initialize();

                return storage;
            });

        public static void CreateLibrary(string kind)
        {
            // Example: kind X gives the parameters ObjectKind=NewAnything|Kind=X.
            Send(OpenObjectModuleCommand, string.Format(OpenObjectParameters, kind));
        }

        public static void ImportLibrary(string libraryPath)
        {
            // The file path is inserted unescaped after LibraryPath=.
            Send(MigrateLibraryModuleCommand, $"LibraryPath={libraryPath}");
        }

        public static void CreateComponent()
        {
            Send(OpenObjectModuleCommand, string.Format(OpenObjectParameters, ComponentKind));
        }

        public static async Task CreateComponentTemplate()
        {
            await CreateObject(DefaultTemplatesFolderPath, ComponentTemplateContentType);
        }

        public static async Task CreateFootprint()
        {
            // An empty setting falls back to the default path, and so does a null one when storage
            // found no settings service.
            var folderPath = string.IsNullOrEmpty(settingsStorage.Value.ComponentsFootprintReleaseVaultPath) ?
                                 DefaultFootprintsFolderPath : settingsStorage.Value.ComponentsFootprintReleaseVaultPath;
                                                                       await CreateObject(folderPath, FootprintContentType);
        }

        public static async Task CreateSymbol()
        {
            var folderPath = string.IsNullOrEmpty(settingsStorage.Value.ComponentsSymbolReleaseVaultPath) ?
                                 DefaultSymbolsFolderPath : settingsStorage.Value.ComponentsSymbolReleaseVaultPath;
                await CreateObject(folderPath, SymbolContentType);
        }

        private static async Task CreateObject(string folderPath, string contentType)
        {
            // CurrentVault may be null; GetFolder then returns null, so the error message is shown
            // before the vault is used.
            var vault = ServerHelper.CurrentVault;
            var defaultFolder = await ServerHelper.GetFolder(vault, folderPath);

            if (defaultFolder == null)
            {
                Messages.ShowError(
                    string.Format(Resources.Error_FolderRequiredMessage, folderPath),
                    Resources.Error_FolderRequiredCaption);
                return;
            }

            // Example: VaultGUID=v|FolderGUID=f|ModelContentType=t, with the vault GUID, the
            // resolved folder GUID and the given content type.
            Send(AddNewModuleCommand, $"VaultGUID={vault.GetVaultGUID()}|FolderGUID={defaultFolder.GetGUID()}|ModelContentType={contentType}");
        }

        private static void Send(string moduleCommand 
                                                             ,string parameters)
        {
            Utils.MessageRouterSendCommandToModule(moduleCommand, parameters, null);
        }
    }
}
