namespace Melnotro.SystemBOM
{
    /// <summary>A visible column and its width.</summary>
    public class ColumnWidth
    {
        public string Name { get; set; }
        public int Width { get; set; }
    }
}
