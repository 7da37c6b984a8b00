// Stand-in for the host's Layer Stack Manager engine type Melnotro.LayerStackManager.LayerId.
using System;

namespace Melnotro.LayerStackManager
{
    public struct LayerId
    {
        public LayerId(Guid id, Guid stackId)
        {
            StackId = stackId;
            Id = id;
        }

        public Guid StackId { get; }
        public Guid Id { get; }
    }
}
