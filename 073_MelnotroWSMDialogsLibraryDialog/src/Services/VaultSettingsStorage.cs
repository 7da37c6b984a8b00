/*
 * Reads the symbol and footprint release target paths from the connected server's settings once,
 * in Initialize, and exposes them as backslash paths. A path stays null when there is no
 * connection or no settings service. It becomes empty when the setting is missing or holds invalid
 * characters.
 */
using Melnotro.WSM.Dialogs.LibraryDialog.Helpers;
using Melnotro.WSM.Dialogs.LibraryDialog.Interfaces;
using Rt_EDMS;

namespace Melnotro.WSM.Dialogs.LibraryDialog.Services
{
    public class VaultSettingsStorage : IVaultSettingsStorage
    {
        private const string ComponentsSymbolReleaseTargetPath = "Components.Symbol.ReleaseTargetPath";
        private const string ComponentsFootprintReleaseTargetPath = "Components.Footprint.ReleaseTargetPath";

        public string ComponentsSymbolReleaseVaultPath { get; private set; }

        public string ComponentsFootprintReleaseVaultPath { get; private set; }

        private IEDMS_SettingsService settingsService;

        public void Initialize()
        {
            if (ServerHelper.IsConnected)
            {
                settingsService = ServerHelper.GetCurrentSettingsService();
            }

            if (settingsService == null)
            {
                return;
            }

            ComponentsSymbolReleaseVaultPath = GetSettingsReleaseTargetPath(ComponentsSymbolReleaseTargetPath);
            ComponentsFootprintReleaseVaultPath = GetSettingsReleaseTargetPath(ComponentsFootprintReleaseTargetPath);
        }

        private string GetSettingsReleaseTargetPath(string settingsName)
        {
            // Slashes become backslashes, so Components/Models becomes Components\Models and
            // matches the backslash split in ServerHelper.GetFolder; a colon, asterisk or other
            // invalid character rejects the whole value.
            if (settingsService.GetSetting(settingsName, out var settingsValue, out _))
            {
                var pathName = settingsValue.Replace("/", "\\");
                if (!CommonHelper.IsInvalidPathChars(pathName))
                {
                    return pathName;
                }
            }
            return string.Empty;
        }
    }
}
