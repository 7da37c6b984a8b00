namespace Melnotro.BOM.Common.UI.Columns
{
    /// <summary>
    /// A BOM grid column as the columns filter sees it.
    /// </summary>
    public interface IColumnViewModel
    {
        BomColumnSource Source { get; }
    }
}
