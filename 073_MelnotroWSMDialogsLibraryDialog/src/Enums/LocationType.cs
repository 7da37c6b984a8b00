/*
 * Where a library location lives; listed servers are tagged Workspace or OnPremServer.
 */
namespace Melnotro.WSM.Dialogs.LibraryDialog.Enums
{
    public enum LocationType
    {
        Local,
        Database,
        Workspace,
        OnPremServer
    }
}
