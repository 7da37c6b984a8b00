namespace Melnotro.SystemBOM
{
    /// <summary>The filter string of one view mode.</summary>
    public class FilterStringView
    {
        public ViewMode ViewMode { get; set; }
        public string FilterString { get; set; }
    }
}
