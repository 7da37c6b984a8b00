// Stand-in for the host BOM engine's Melnotro.ActiveBOM.Options.IBomSetsOption.
using System.Collections.Generic;

namespace Melnotro.ActiveBOM.Options
{
    public interface IBomSetsOption
    {
        IEnumerable<IBomSet> Items { get; }
    }
}
