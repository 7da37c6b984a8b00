/*
 * Two create modes: a new project, or making a project available on server.
 */
namespace Melnotro.ProjectDialogs.UI.ViewModels.CreateDialog.Enums
{
  public enum ProjectCreateMode
  {
    New,
    MakeAvailableOnServer
  }
}
