// Stand-in for the host BOM engine's Melnotro.BOM.Schema.IBomComponentGroup: a row grouping several components.
using System.Collections.Generic;

namespace Melnotro.BOM.Schema
{
    public interface IBomComponentGroup : IBomComponent
    {
        IEnumerable<IBomComponent> Components { get; }
    }
}
