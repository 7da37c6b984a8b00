/*
 * Default and minimum dialog heights, the same 344 and 324 as the clone dialog.
 */
namespace Melnotro.ProjectDialogs.UI.ViewModels.MakeAvailableOnServerDialog.Helpers
{
  internal static class UiConstants
  {
    public static class Defaults
    {
      public const int DialogHeight = 344;

      public const int DialogMinHeight = 324;
    }
  }
}
