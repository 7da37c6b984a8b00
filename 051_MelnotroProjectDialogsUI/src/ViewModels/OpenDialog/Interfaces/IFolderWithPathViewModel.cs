namespace Melnotro.ProjectDialogs.UI.ViewModels.OpenDialog.Interfaces
{
  /// <summary>
  ///  Use this interface to reveal a Path property in a folder entity.
  /// </summary>
  public interface IFolderWithPathViewModel : IFolderViewModel
  {
    /// <summary>
    /// Reveals the user path appropriate for this type.
    /// </summary>
    string Path { get; }

  }
}
