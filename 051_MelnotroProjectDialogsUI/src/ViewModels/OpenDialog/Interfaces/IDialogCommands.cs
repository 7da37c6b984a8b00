using Melnotro.ProjectDialogs.Interfaces;
using Melnotro.ProjectDialogs.UI.ViewModels.OpenDialog.MainPane.LocalEntities;

namespace Melnotro.ProjectDialogs.UI.ViewModels.OpenDialog.Interfaces
{
  /// <summary>
  ///  Use this interface to carry out the project actions requested from the Open dialog.
  /// </summary>
  public interface IDialogCommands
  {
    /// <summary>
    /// There are overloads for a local project view model, a managed project, a managed project
    /// with a working copy folder, and a bare path.
    /// </summary>
    void OpenProject(LocalProjectViewModel project);

    void OpenProject(IManagedProject project);

    void OpenProject(IManagedProject project, string workingCopyDir);

    void OpenProject(string projectPath);

    void OpenProjectToCustomPath(IManagedProject project);

    void CloneProject(IManagedProject project);

    /// <summary>
    /// Cloning runs through a workflow menu item rather than the built-in clone.
    /// </summary>
    void ExternalCloneProject(Melnotro.ProjectDialogs.Interfaces.Dto.MenuItem workflowMenuItem, IManagedProject project);
  }
}
