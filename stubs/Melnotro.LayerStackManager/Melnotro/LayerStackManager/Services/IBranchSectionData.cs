// Stand-in for the host's Layer Stack Manager engine type Melnotro.LayerStackManager.Services.IBranchSectionData.
using System;

namespace Melnotro.LayerStackManager.Services
{
    public interface IBranchSectionData
    {
        Guid Id { get; }
    }
}
