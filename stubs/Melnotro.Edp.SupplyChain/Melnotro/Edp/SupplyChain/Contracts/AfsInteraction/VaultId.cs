// Stand-in for the supply chain contract Melnotro.Edp.SupplyChain.Contracts.AfsInteraction.VaultId.
namespace Melnotro.Edp.SupplyChain.Contracts.AfsInteraction
{
    public class VaultId
    {
        public static VaultId ContentVault { get; } = new VaultId("ContentVault");

        private VaultId(string guid)
        {
            Guid = guid;
        }

        public string Guid { get; }

        public static VaultId FromGuid(string guid) => new VaultId(guid);

        public override bool Equals(object obj) => obj is VaultId other && string.Equals(other.Guid, Guid, System.StringComparison.OrdinalIgnoreCase);

        public override int GetHashCode() => (Guid ?? string.Empty).ToUpperInvariant().GetHashCode();
    }
}
