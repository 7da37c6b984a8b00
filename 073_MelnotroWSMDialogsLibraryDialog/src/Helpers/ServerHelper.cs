/*
 * Wraps access to the connected server: the current vault, whether it is an on-premises server
 * rather than a workspace, the license tier, the settings service, and folder lookup by backslash
 * path. A path is resolved one segment at a time, each under the previous folder's GUID. A segment
 * not found directly is searched among the vault's folders with a filter. The properties are
 * recomputed on every read, so they reflect the connection at that moment.
 */
using System.Linq;
using System.Threading.Tasks;
using Melnotro.Dxp.Classes;
using Melnotro.WSM.Dialogs.LibraryDialog.Enums;
using Melnotro.WSM.Dialogs.LibraryDialog.Helpers;
using Rt_EDMS;
using DXP;

namespace Melnotro.WSM.Dialogs.LibraryDialog.Helpers
{
    public static class ServerHelper
    {
        public static IEDMS_AFSManager AfsManager => EDP.Utils.GetAFSManager();

        public static IEDMS_DXPServerManager DXPServerManager => EDP.Utils.GetDXPServerManager();

        /// <summary>
        /// Null when there is no server manager or it has no vault, and IsConnected and
        /// IsOnPremConnected rest on that null.
        /// </summary>
        public static IEDMS_Vault CurrentVault => DXP.Edms.GetDxpServerManager()?.GetEnterpriseVault();

        public static bool IsConnected => CurrentVault != null;

        /// <summary>
        /// Compared with false so that a null AFS manager counts as not on-premises.
        /// </summary>
        public static bool IsOnPremConnected => IsConnected && DXP.GlobalVars.GetDXPAFSManager()?.IsWorkspace(CurrentVault) == false;

        public static LicenseType LicenseType => GetLicenseType();

        public static async Task<IULB_Folder> GetFolder(IEDMS_Vault vault, string fullPath)
        {
            if (string.IsNullOrEmpty(fullPath) || vault == null)
            {
                return null;
            }

            // Folds the segments left to right from a null parent, so for "A\B" A is looked up at
            // the root and B under A. Empty segments from doubled or leading backslashes are
            // dropped.
            return await fullPath
                .Split(new[] { @"\" }, System.StringSplitOptions.RemoveEmptyEntries)
                .AggregateAsync<string, IULB_Folder>(null, async (current, folderHrid) => await GetFolder(vault, current, folderHrid));
        }

        public static async Task<IULB_Folder> GetFolder(IEDMS_Vault vault, IULB_Folder parentFolder, string folderHrid)
        {
            // A null parent is sent as an empty GUID, which is how the first segment of a path is
            // looked up.
            var parentFolderGuid = parentFolder?.GetGUID() ?? string.Empty;

            var folder = vault.FolderByHRID(folderHrid, parentFolderGuid);

            // An inactive folder found directly is rejected at once, without trying the filtered
            // search.
            if (folder != null && !folder.GetIsActive())
            {
                return null;
            }
            return folder ?? (folder = await FindSystemFolderByHrid(vault, folderHrid, parentFolderGuid));
        }
        
        private static async Task<IULB_Folder> FindSystemFolderByHrid(IEDMS_Vault vault, string folderHrid, string parentFolderGuid)
        {
            var filter = new IULB_FolderFilter
            {
                GetHRIDs = true,
                GetIsActives = true,
                GetIsEditable = true,
                HRIDEquals = folderHrid,
                OrderByName = true,
                ParentFolderGUID = parentFolderGuid
            };

            var flags = new TEDMS_VaultFlags
            {
                IsAllowEAC = false,
                IsBasicAccessOnly = false,
                IsCompression = false,
                IsRefreshSchema = false,
                IsResync = false,
                IsTwoWaySync = false,
                IsUsePagination = false,
                RevSyncMode = TEDMS_RevSyncControlMode.EDMS_SYNC_REV_DEFAULT_OPTION
            };

            var result = await vault.GetFolders(filter, flags);

            // The filter already asks for this HRID, but the match is checked again ignoring case,
            // and the folder must be active. Null is returned when nothing matches.
            return result.GetEnumerable<IULB_Folder>().FirstOrDefault(folder =>
                string.Equals(folder.GetHRID(), folderHrid, System.StringComparison.OrdinalIgnoreCase) &&
                                                                      folder.GetIsActive());
        }

        public static IEDMS_SettingsService GetCurrentSettingsService()
        {
            return DXP.Edms.GetDxpServerManager().GetSettingsService();
        }

        private static LicenseType GetLicenseType()
        {
            // Features are checked in this order and the first allowed one wins; with none allowed
            // the tier is Standard.
            if (DXP.Utils.IsFeatureAllowed(CurrentVault, "Melnotro_AFS_ShowLabel_PRO"))
            {
                return LicenseType.Professional;
            }

            if (DXP.Utils.IsFeatureAllowed(CurrentVault, "Melnotro_AFS_ShowLabel_ENT"))
            {
                return LicenseType.Enterprise;
            }

            if (DXP.Utils.IsFeatureAllowed(CurrentVault, "Melnotro_AFS_ShowLabel_NEXUS"))
            {
                return LicenseType.Nexus;
            }

            return LicenseType.Standard;
        }
    }
}
