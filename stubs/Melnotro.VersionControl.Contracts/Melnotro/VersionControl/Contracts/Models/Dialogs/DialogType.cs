// Stand-in for the host's version-control contract Melnotro.VersionControl.Contracts.Models.Dialogs.DialogType: the file dialogs of version control.
namespace Melnotro.VersionControl.Contracts.Models.Dialogs
{
    public enum DialogType
    {
        Add,
        Commit,
        Update
    }
}
