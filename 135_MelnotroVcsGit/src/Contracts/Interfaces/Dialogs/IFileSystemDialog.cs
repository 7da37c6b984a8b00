namespace Melnotro.Vcs.Git.Contracts.Interfaces.Dialogs
{
    /// <summary>The folder and file pickers of the Git dialogs.</summary>
    public interface IFileSystemDialog
    {
    }
}
