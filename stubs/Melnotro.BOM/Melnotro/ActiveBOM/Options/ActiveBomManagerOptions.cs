// Stand-in for the host BOM engine's Melnotro.ActiveBOM.Options.ActiveBomManagerOptions: holds what is set.
using System.Collections.Generic;
using Melnotro.BOM;

namespace Melnotro.ActiveBOM.Options
{
    public class ActiveBomManagerOptions : BomManagerOptions, IActiveBomManagerOptions
    {
        public ColumnsAliasesOption ColumnsAliases { get; } = new ColumnsAliasesOption();

        IColumnsAliasesOption IActiveBomManagerOptions.ColumnsAliases => ColumnsAliases;

        public IDictionary<BomViewMode, IEnumerable<IVisibleColumn>> VisibleColumns { get; } = new Dictionary<BomViewMode, IEnumerable<IVisibleColumn>>();

        public BomSetsOption BomSets { get; } = new BomSetsOption();

        IBomSetsOption IActiveBomManagerOptions.BomSets => BomSets;

        public int SolutionsPerItem { get; set; } = 1;

        public int SuppliersPerSolution { get; set; } = 1;
    }
}
