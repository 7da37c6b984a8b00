namespace Melnotro.Designer.InteractiveProperties.Common.Contracts
{
    /// <summary>
    /// A view whose part the supply chain section describes: a vault component revision when all
    /// three GUIDs are set, else the part's parameters.
    /// </summary>
    public interface ISupplyChainDataSource
    {
        string VaultGUID { get; }

        string ItemGUID { get; }

        string RevisionGUID { get; }
    }
}
