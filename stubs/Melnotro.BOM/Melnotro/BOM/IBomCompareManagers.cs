// Stand-in for the host BOM engine's Melnotro.BOM.IBomCompareManagers: the two compared managers and their differences.
using System.Collections.Generic;
using Melnotro.BOM.Schema;

namespace Melnotro.BOM
{
    public interface IBomCompareManagers
    {
        IBomManager SourceBomManager { get; }

        IBomManager TargetBomManager { get; }

        /// <summary>The manager whose rows the changed differences are.</summary>
        IBomManager DiffManager { get; }

        IEnumerable<IBomDifference> Differences { get; }
    }
}
