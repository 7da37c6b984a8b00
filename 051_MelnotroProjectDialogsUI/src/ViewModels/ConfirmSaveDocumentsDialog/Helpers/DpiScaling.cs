/*
 * Normal DPI or doubled scale; the zero default value is DpiNormal.
 */
namespace Melnotro.ProjectDialogs.UI.ViewModels.ConfirmSaveDocumentsDialog.Helpers
{
  public enum DpiScaling
  {
    DpiNormal,
    DpiScale2
  }
}
