namespace Melnotro.Common.Dialogs.PrintPreviewDialog.Models
{
    /// <summary>
    /// The colours a page prints in.
    /// </summary>
    public enum PageColorSet
    {
        Mono,
        Color
    }
}
