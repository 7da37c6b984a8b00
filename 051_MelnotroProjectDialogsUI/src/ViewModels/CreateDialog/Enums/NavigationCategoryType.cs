/*
 * Navigation categories of the create dialog: server, VCS and local.
 */
namespace Melnotro.ProjectDialogs.UI.ViewModels.CreateDialog.Enums
{
  public enum NavigationCategoryType
  {
    Server,
    VCS,
    Local
  }
}
