namespace Melnotro.Common.Dialogs.PrintPreviewDialog.Infrastructure
{
    /// <summary>
    /// Pages to print: all of them or a range from a start page to a stop page.
    /// </summary>
    public enum PrintRange
    {
        All,
        Range
    }
}
