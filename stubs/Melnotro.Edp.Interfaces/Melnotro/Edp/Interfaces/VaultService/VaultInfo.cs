// Stand-in for the host's Melnotro.Edp.Interfaces.VaultService.VaultInfo: an installed vault as a source entry.
namespace Melnotro.Edp.Interfaces.VaultService
{
    public class VaultInfo : IComponentSource
    {
        public VaultInfo(string vaultGuid, string name)
        {
            VaultGuid = vaultGuid;
            Name = name;
        }

        public string VaultGuid { get; }

        public string Name { get; }

        public string GroupName => "Vaults";

        public override bool Equals(object obj) => obj is VaultInfo other && string.Equals(other.VaultGuid, VaultGuid, System.StringComparison.OrdinalIgnoreCase);

        public override int GetHashCode() => VaultGuid?.ToUpperInvariant().GetHashCode() ?? 0;

        public override string ToString() => Name;
    }
}
