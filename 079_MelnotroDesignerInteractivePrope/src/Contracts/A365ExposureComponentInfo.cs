namespace Melnotro.Designer.InteractiveProperties.Common.Contracts
{
    /// <summary>
    /// The entry shown in place of the vaults when no vault is installed.
    /// </summary>
    public class A365ExposureComponentInfo : IComponentSource
    {
        public string Name => "Always view as A365 exposed item";

        public string GroupName => "Vaults";

        public ComponentSource SourceType => ComponentSource.Vault;

        public override bool Equals(object obj) => obj is A365ExposureComponentInfo;

        public override int GetHashCode() => Name.GetHashCode();

        public override string ToString() => Name;
    }
}
