namespace Melnotro.SystemBOM
{
    /// <summary>A sorted column of a BOM set.</summary>
    public class SortColumn
    {
        public string Name { get; set; }
        public SortDirection SortDirection { get; set; }
    }
}
