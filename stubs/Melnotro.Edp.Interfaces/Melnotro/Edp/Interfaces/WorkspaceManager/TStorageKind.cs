// Stand-in for the host's Melnotro.Edp.Interfaces.WorkspaceManager.TStorageKind: where a new project is kept.
namespace Melnotro.Edp.Interfaces.WorkspaceManager
{
    public enum TStorageKind
    {
        Local,
        VCS,
        Cloud,
        TFolder
    }
}
