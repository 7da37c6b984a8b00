using System.Threading.Tasks;

namespace Melnotro.ProjectDialogs.UI.ViewModels.OpenDialog.Interfaces
{
  /// <summary>
  ///  This is a basic interface offering navigation within a tree of folders.
  /// </summary>
  public interface IFolderTreeViewModel
  {

    /// <summary>
    /// Reveals the name of the folder in the tree just ABOVE the currently selected folder.
    /// </summary>
    string ParentFolderName { get; }

    /// <summary>
    /// Given a folder, navigate to it and make it current.
    /// </summary>
    /// <param name="folder">The folder navigation target</param>
    /// <returns>task tracking the invocation of any asynchronous operations</returns>
    Task NavigateToFolderAsync(IFolderViewModel folder);

    /// <summary>
    /// Navigate from the current folder to its immediate parent.
    /// </summary>
    /// <returns>task tracking the navigation</returns>
    Task NavigateToParentFolder();
  }
}
