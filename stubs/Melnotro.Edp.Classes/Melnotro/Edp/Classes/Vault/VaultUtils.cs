// Stand-in for the host's Melnotro.Edp.Classes.Vault.VaultUtils: vaults the host has installed.
using Rt_EDMS;

namespace Melnotro.Edp.Classes.Vault
{
    public static class VaultUtils
    {
        public static IEDMS_Vault GetVaultByGuid(string vaultGuid) => EDP.Utils.GetVaultManager()?.GetInstalledVaultByGUID(vaultGuid);
    }
}
