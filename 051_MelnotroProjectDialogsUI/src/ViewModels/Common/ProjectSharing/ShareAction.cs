/*
 * The sharing change to apply: none, grant view, grant edit, or remove.
 */
namespace Melnotro.ProjectDialogs.UI.ViewModels.Common.ProjectSharing
{
  public enum ShareAction
  {
    None,
    GrantView,
    GrantEdit,
    Remove
  }
}
