/*
 * Sign-in and workspace connection states, from not logged in to connected to another workspace.
 */
namespace Melnotro.ProjectDialogs.UI.ViewModels.Common
{
  public enum Melnotro365State
  {
    NoLoggedIn,
    NoWorkspace,
    NotConnectionToWorkspace,
    Connected,
    ConnectedAnotherWorkspace
  }
}
