// Stand-in for the host BOM engine's Melnotro.ActiveBOM.Options.IActiveBomManagerOptions: the settings of a BomDoc.
using System.Collections.Generic;
using Melnotro.BOM;

namespace Melnotro.ActiveBOM.Options
{
    public interface IActiveBomManagerOptions : IBomManagerOptions
    {
        IColumnsAliasesOption ColumnsAliases { get; }
        IDictionary<BomViewMode, IEnumerable<IVisibleColumn>> VisibleColumns { get; }
        IBomSetsOption BomSets { get; }
        int SolutionsPerItem { get; }
        int SuppliersPerSolution { get; }
    }
}
