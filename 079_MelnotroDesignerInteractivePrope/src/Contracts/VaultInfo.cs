/*
 * Describes an installed vault as an entry in the "Vaults" group, identified only by its GUID
 * string.
 */
namespace Melnotro.Designer.InteractiveProperties.Common.Contracts
{
    /// <summary>
    /// An installed vault as a source entry.
    /// </summary>
    public class VaultInfo : IComponentSource
    {
        public VaultInfo(string guid, string name)
        {
            Guid = guid;
            Name = name;
        }

        public string Guid { get; }

        public string Name { get; }

        public string GroupName => "Vaults";

        public ComponentSource SourceType => ComponentSource.Vault;

        /// <summary>
        /// Only the GUID counts, compared ignoring case, so a renamed vault still equals its old
        /// entry; the hash upper-cases the GUID to agree with that comparison.
        /// </summary>
        public override bool Equals(object obj) => obj is VaultInfo other && string.Equals(other.Guid, Guid, System.StringComparison.OrdinalIgnoreCase);

        public override int GetHashCode() => Guid?.ToUpperInvariant().GetHashCode() ?? 0;

        public override string ToString() => Name;
    }
}
