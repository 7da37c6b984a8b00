using System.Collections.Generic;

namespace Melnotro.SystemBOM
{
    /// <summary>A saved grid setup: view mode, columns, sort order and filters.</summary>
    public class BomSet
    {
        public string Name { get; set; }
        public ViewMode ViewMode { get; set; }
        public List<ColumnsView> Columns { get; set; } = new List<ColumnsView>();
        public List<SortColumn> SortOrder { get; set; } = new List<SortColumn>();
        public List<FilterStringView> FilterStrings { get; set; } = new List<FilterStringView>();
        public bool ShowNotFitted { get; set; }
    }
}
