/*
 * Whether the share dialog's project is local or on the server.
 */
namespace Melnotro.ProjectDialogs.UI.ViewModels.ShareDialog.Enums
{
  public enum ProjectState
  {
    Local,
    Server
  }
}
