/*
 * Default sizes and the name string for the confirm-save dialog, with a smaller layout when a
 * single document is involved.
 */
namespace Melnotro.ProjectDialogs.UI.ViewModels.ConfirmSaveDocumentsDialog
{
  internal static class UiSettingsConstants
  {
    public static class Defaults
    {
      public const int DialogWidth = 750;
      public const int DialogHeight = 400;

      public const int SingleDocumentDialogWidth = 365;
      public const int SingleDocumentDialogHeight = 232;
      /// <summary>
      /// This single-document height is 25 units less than 232, for the case without the
      /// save-to-server option.
      /// </summary>
      public const int SingleDocumentWithoutSaveToServerDialogHeight = 207;

    }

    public static class Names
    {
      public const string Dialog = "ConfirmSaveDocumentsDialog";
    }
  }
}
