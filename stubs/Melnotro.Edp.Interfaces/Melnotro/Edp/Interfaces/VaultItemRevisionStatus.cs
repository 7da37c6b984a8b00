// Stand-in for the host's Melnotro.Edp.Interfaces.VaultItemRevisionStatus: how an item revision stands against the latest one in the vault.
namespace Melnotro.Edp.Interfaces
{
    public enum VaultItemRevisionStatus
    {
        eNA,
        UpToDate,
        Updateable,
        OutOfDate
    }
}
