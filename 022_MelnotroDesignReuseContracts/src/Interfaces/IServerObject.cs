/*
 * Server-side identity: vault, item and item revision GUIDs.
 */
namespace Melnotro.DesignReuse.Contracts.Interfaces
{
    public interface IServerObject
    {
        string VaultGuid { get; }
        string ItemGuid { get; }
        string ItemRevisionGuid { get; }
    }
}
