using Melnotro.Designer.InteractiveProperties.Contracts;

namespace Melnotro.Designer.InteractiveProperties.Common.Contracts
{
    /// <summary>
    /// A data object of a placed vault item: its design item id and the library it came from.
    /// </summary>
    public interface IVaultSourceDataObject : IDataObject, IVaultItemRevision
    {
        bool IsAvailable { get; }

        bool IsValidObject();

        string DesignItemId { get; set; }

        string SourceLibraryName { get; }

        bool VaultSourceReadOnly { get; }
    }
}
