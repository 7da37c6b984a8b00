namespace Melnotro.Designer.InteractiveProperties.Common.Contracts
{
    /// <summary>
    /// A component's property view whose objects may come from a vault item: the vault source
    /// section is shown only while IsVisibleVaultSource holds (see ComponentVaultBehavior).
    /// </summary>
    public interface IComponentVaultItem
    {
        bool IsVisibleVaultSource { get; }
    }
}
