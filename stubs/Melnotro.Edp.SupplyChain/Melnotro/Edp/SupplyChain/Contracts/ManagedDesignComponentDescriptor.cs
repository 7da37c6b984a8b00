// Stand-in for the supply chain contract Melnotro.Edp.SupplyChain.Contracts.ManagedDesignComponentDescriptor: a vault component revision.
using System;

namespace Melnotro.Edp.SupplyChain.Contracts
{
    public class ManagedDesignComponentDescriptor : DesignComponentDescriptorBase
    {
        public ManagedDesignComponentDescriptor(string vaultGuid, string itemGuid, string revisionGuid)
        {
            VaultGuid = vaultGuid;
            ItemGuid = itemGuid;
            RevisionGuid = revisionGuid;
        }

        public string VaultGuid { get; }

        public string ItemGuid { get; }

        public string RevisionGuid { get; }

        public override bool Equals(object obj) => obj is ManagedDesignComponentDescriptor other
            && string.Equals(VaultGuid, other.VaultGuid, StringComparison.OrdinalIgnoreCase)
            && string.Equals(ItemGuid, other.ItemGuid, StringComparison.OrdinalIgnoreCase)
            && string.Equals(RevisionGuid, other.RevisionGuid, StringComparison.OrdinalIgnoreCase);

        public override int GetHashCode() => (RevisionGuid ?? string.Empty).ToUpperInvariant().GetHashCode();
    }
}
