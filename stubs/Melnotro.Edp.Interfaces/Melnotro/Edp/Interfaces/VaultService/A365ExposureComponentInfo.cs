// Stand-in for the host's Melnotro.Edp.Interfaces.VaultService.A365ExposureComponentInfo: the entry shown when no vault is installed.
namespace Melnotro.Edp.Interfaces.VaultService
{
    public class A365ExposureComponentInfo : IComponentSource
    {
        public string Name => "Always view as A365 exposed item";

        public string GroupName => "Vaults";

        public override bool Equals(object obj) => obj is A365ExposureComponentInfo;

        public override int GetHashCode() => Name.GetHashCode();

        public override string ToString() => Name;
    }
}
