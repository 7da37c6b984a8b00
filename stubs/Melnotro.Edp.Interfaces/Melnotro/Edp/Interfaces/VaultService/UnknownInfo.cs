// Stand-in for the host's Melnotro.Edp.Interfaces.VaultService.UnknownInfo: a source that is no installed vault, named by its library.
namespace Melnotro.Edp.Interfaces.VaultService
{
    public class UnknownInfo : IComponentSource
    {
        public UnknownInfo(string name)
        {
            Name = name;
        }

        public string Name { get; }

        public string GroupName => "Other";

        public override bool Equals(object obj) => obj is UnknownInfo other && other.Name == Name;

        public override int GetHashCode() => Name?.GetHashCode() ?? 0;

        public override string ToString() => Name;
    }
}
