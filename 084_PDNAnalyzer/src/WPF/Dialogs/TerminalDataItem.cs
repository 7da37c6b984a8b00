namespace PDNAnalyzer.WPF.Dialogs
{
    /// <summary>
    /// One terminal's row in an element's tooltip.
    /// </summary>
    public class TerminalDataItem
    {
    }
}
