using System.Collections.Generic;

namespace Melnotro.SystemBOM
{
    /// <summary>The visible columns of one view mode.</summary>
    public class ColumnsView
    {
        public ViewMode ViewMode { get; set; }
        public List<ColumnWidth> Columns { get; set; } = new List<ColumnWidth>();
    }
}
