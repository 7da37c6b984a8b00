namespace Melnotro.Designer.InteractiveProperties.Common.Contracts
{
    /// <summary>
    /// Where a placed object's part comes from: the design or project itself, or a (managed) vault item.
    /// </summary>
    public enum ComponentSource
    {
        Local,
        Managed,
        Vault,
        Project,
        File,
        Placeless,
        Library,
        Unknown,
        Integrated = Library,
        SchLib = Library,
        LocalLibrary = Library,
        LibraryOrFootprint = Library,
        VaultLocalCopy = Vault,
        UsingVaultReference = Vault,
        Schematic = Local,
        None = Unknown
    }
}
