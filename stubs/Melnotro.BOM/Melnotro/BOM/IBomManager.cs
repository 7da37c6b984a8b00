// Stand-in for the host BOM engine's Melnotro.BOM.IBomManager.
using System.Collections.Generic;
using Melnotro.BOM.Repository;
using Melnotro.BOM.Schema;

namespace Melnotro.BOM
{
    public interface IBomManager
    {
        IBomRepository Repository { get; }

        IBomManagerOptions Options { get; }

        IBomSchema Schema { get; }

        IEnumerable<string> Variants { get; }
    }
}
