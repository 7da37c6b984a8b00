namespace Melnotro.Designer.InteractiveProperties.Common.Contracts
{
    /// <summary>
    /// An item revision of a vault that a property view can open, show or update to.
    /// </summary>
    public interface IVaultItemRevision
    {
        string VaultGUID { get; }

        string ItemGUID { get; }

        string RevisionGUID { get; }
    }
}
