// Stand-in for the host's interop interface Rt_EDMS.IEDMS_VaultManager.
namespace Rt_EDMS
{
    public interface IEDMS_VaultManager
    {
        IEDMS_Vault GetInstalledVaultByGUID(string vaultGuid);
        IEDMS_Vault GetActiveVault();
        int GetInstalledVaultCount();
        IEDMS_Vault GetInstalledVault(int index);
    }
}
