namespace Melnotro.ProjectDialogs.UI.ViewModels.OpenDialog.Interfaces
{
  /// <summary>
  ///  Use this interface to expose indexed access to the projects of a folder.
  /// </summary>
  public interface IManagedFolderViewModel<T>
  {
    /// <summary>
    /// Reveals the managed project at the indicated index.
    /// </summary>
    /// <param name="index">the object of interest counted from zero at the top</param>
    /// <returns>the project at the indicated index</returns>
    T ProjectAt(int index);
  }
}
