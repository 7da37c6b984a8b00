namespace Melnotro.VariantManager.Contracts.Integration
{
    /// <summary>
    /// Adapter for the groups of the document in the Variants window.
    /// </summary>
    public interface IGroupsEntity : IVariantManagerEntity
    {
    }
}
