// Stand-in for the host BOM engine's Melnotro.ActiveBOM.Options.BomSetsOption: holds the sets added.
using System.Collections.Generic;

namespace Melnotro.ActiveBOM.Options
{
    public class BomSetsOption : IBomSetsOption
    {
        public List<IBomSet> Items { get; } = new List<IBomSet>();

        IEnumerable<IBomSet> IBomSetsOption.Items => Items;
    }
}
