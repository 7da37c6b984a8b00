namespace Melnotro.ProjectDialogs.UI.ViewModels.ConfirmSaveDocumentsDialog.Helpers
{
  /// <summary>
  /// Which group of images is meant: root, buttons, document images, plugins or help.
  /// </summary>
  public enum ImageLocations
  {
    IlRoot,
    IlButtons,
    IlDocImages,
    IlPlugins,
    IlHelp
  }
}
