namespace Melnotro.BOM.Common.UI.Columns
{
    /// <summary>
    /// Where the parameter behind a BOM column comes from.
    /// </summary>
    public enum BomColumnSource
    {
        Design,
        Supplier,
        Import
    }
}
