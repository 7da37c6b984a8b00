// Stand-in for the host's SpecificationVaultComponent: a component revision of a vault.
namespace Melnotro.Edp.Classes.Component.specification.AfsFederation
{
    public class SpecificationVaultComponent
    {
        public SpecificationVaultComponent(string vaultGuid, string itemRevisionGuid)
        {
            VaultGuid = vaultGuid;
            ItemRevisionGuid = itemRevisionGuid;
        }

        public string VaultGuid { get; }
        public string ItemRevisionGuid { get; }
    }
}
