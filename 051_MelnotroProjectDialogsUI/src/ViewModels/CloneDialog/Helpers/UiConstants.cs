/*
 * Default height and minimum height for the clone dialog, plus the expanded height of its
 * parameter editor.
 */
namespace Melnotro.ProjectDialogs.UI.ViewModels.CloneDialog.Helpers
{
  internal static class UiConstants
  {
    public static class Defaults
    {
      public const int DialogHeight = 344;
      public const int DialogMinHeight = 324;
      public const double ExpandedParameterEditorHeight = 160;
    }
  }
}
