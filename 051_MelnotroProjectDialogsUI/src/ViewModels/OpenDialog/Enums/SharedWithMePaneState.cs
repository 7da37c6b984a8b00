/*
 * States of the shared-with-me pane: not logged in, normal, or no shared projects.
 */
namespace Melnotro.ProjectDialogs.UI.ViewModels.OpenDialog.Enums
{
  public enum SharedWithMePaneState
  {
    NoLoggedIn,
    Normal,
    NoSharedProjects
  }
}
