using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Melnotro.ProjectDialogs.UI.ViewModels.OpenDialog.Interfaces
{
  /// <summary>
  ///  This interface provides the capability of navigating within a tree composed of folders.
  /// </summary>
  public interface IFolderViewModel
  {
    /// <summary>
    /// Reveals the name of the folder.
    /// </summary>
    string Name { get; }

    /// <summary>
    /// Reveals the folder immediately above this folder within the tree.
    /// </summary>
    IFolderViewModel ParentFolder { get; }

    /// <summary>
    /// Reveals the set of folders immediately beneath this this folder within the tree.
    /// </summary>
    IEnumerable<IFolderViewModel> GetSubfolders();

    /// <summary>
    /// This function is called so the interface can be used to initialize the ViewModel, requesting that the items
    /// that are contained within the folder be discovered by whatever means are appropriate to the subclass.
    /// </summary>
    /// <param name="token">provides a way for a task to recognize cancellation</param>
    /// <returns>a task that can be monitored as the underlying operation proceeds</returns>
    Task InitializeAsync(CancellationToken token);
  }
}
