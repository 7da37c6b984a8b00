// Stand-in for the host BOM engine's Melnotro.ActiveBOM.Options.IBomSet: a saved grid setup.
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace Melnotro.ActiveBOM.Options
{
    public interface IBomSet
    {
        string Name { get; }
        BomViewMode ViewMode { get; }
        IDictionary<BomViewMode, IDictionary<string, int?>> Columns { get; }
        IEnumerable<Tuple<string, ListSortDirection>> SortOrder { get; }
        IDictionary<BomViewMode, string> FilterStrings { get; }
        bool ShowNotFitted { get; }
    }
}
