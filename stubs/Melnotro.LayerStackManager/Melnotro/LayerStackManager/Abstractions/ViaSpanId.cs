// Stand-in for the host's Layer Stack Manager engine type Melnotro.LayerStackManager.Abstractions.ViaSpanId.
using System;

namespace Melnotro.LayerStackManager.Abstractions
{
    public struct ViaSpanId
    {
        public ViaSpanId(Guid id)
        {
            Id = id;
        }

        public Guid Id { get; }
    }
}
