// Stand-in for the host's Layer Stack Manager engine type Melnotro.LayerStackManager.LayerId.
using System;

namespace Melnotro.LayerStackManager
{
    public struct LayerId
    {
        public LayerId(Guid stackId, Guid id)
        {
            StackId = stackId;
            Id = id;
        }

        public Guid StackId { get; }
        public Guid Id { get; }
    }
}
