// Stand-in for the host's Melnotro.Edp.Classes.Vault.VaultUtils: vaults the host has installed.
using Rt_EDMS;

namespace Melnotro.Edp.Classes.Vault
{
    public static class VaultUtils
    {
        public static IEDMS_Vault GetVaultByGuid(string vaultGuid) => EDP.Utils.GetVaultManager()?.GetInstalledVaultByGUID(vaultGuid);

        /// <summary>The installed vault of this GUID; false, with the reason, when there is none.</summary>
        public static bool TryGetVaultByGuid(string vaultGuid, out IEDMS_Vault vault, out string errorMessage)
        {
            vault = GetVaultByGuid(vaultGuid);
            errorMessage = vault == null ? $"Vault {vaultGuid} is not installed" : string.Empty;
            return vault != null;
        }

        /// <summary>Whether the installed vault of this GUID is the host's content vault; an unknown vault is not.</summary>
        public static bool IsContentVault(string vaultGuid) => GetVaultByGuid(vaultGuid)?.GetIsContentVault() ?? false;

        /// <summary>Links the component to the vault item revision; the host reloads it from the vault.</summary>
        public static void UpdateToVaultItemRevision(Rt_Schematic.ISch_Component component, string vaultGuid, string itemGuid, string revisionGuid, string revisionHrid, string vaultHrid)
        {
            component.SetState_VaultGUID(vaultGuid);
            component.SetState_ItemGUID(itemGuid);
            component.SetState_RevisionGUID(revisionGuid);
        }
    }
}
