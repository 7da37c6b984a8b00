/*
 * Share dialog categories: the project itself or a snapshot.
 */
namespace Melnotro.ProjectDialogs.UI.ViewModels.ShareDialog.Enums
{
  public enum ShareCategoryType
  {
    Project,
    Snapshot
  }
}
