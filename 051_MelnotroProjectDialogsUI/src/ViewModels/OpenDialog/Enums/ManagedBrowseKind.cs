namespace Melnotro.ProjectDialogs.UI.ViewModels.OpenDialog.Enums
{
  /// <summary>
  ///  This enumeration declares two variations of the managed file browsing. It defines whether the projects in category Server
  ///  will be viewed as a flat project list, or as sets of managed projects within folders.
  /// </summary>
  public enum ManagedBrowseKind
  {
    /// <summary>
    /// A flat list of projects
    /// </summary>
    FlatView,

    /// <summary>
    /// A hierarchy of folders and projects
    /// </summary>
    Folders
  }
}
