/*
 * Default open dialog width and height and info pane width, plus string names for the dialog, its
 * five grids and the managed browse kind.
 */
namespace Melnotro.ProjectDialogs.UI.ViewModels.OpenDialog.Helpers
{
  internal static class UiSettingsConstants
  {
    public static class Defaults
    {
      public const int DialogWidth = 872;
      public const int DialogHeight = 559;
      public const int InfoPaneWidth = 300;
    }

    public static class Names
    {
      public const string Dialog = "OpenProjectDialog";
      public const string ManagedBrowseGrid = "ManagedBrowseGrid";
      public const string ManagedFlatBrowseGrid = "ManagedFlatBrowseGrid";
      public const string SharedWithMeGrid = "SharedWithMeGrid";
      public const string LocalBrowseGrid = "LocalBrowseGrid";
      public const string RecentGrid = "RecentGrid";
      /// <summary>
      /// Unlike the names above it, this one names no grid; it matches the name of the
      /// ManagedBrowseKind enum.
      /// </summary>
      public const string ManagedBrowseKind = "ManagedBrowseKind";
    }
  }
}
