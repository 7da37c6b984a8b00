/*
 * Navigation categories of the open dialog: recent, server, this PC and shared with me.
 */
namespace Melnotro.ProjectDialogs.UI.ViewModels.OpenDialog.Enums
{
  public enum NavigationCategoryType
  {
    Recent,
    Server,
    ThisPC,
    SharedWithMe
  }
}
