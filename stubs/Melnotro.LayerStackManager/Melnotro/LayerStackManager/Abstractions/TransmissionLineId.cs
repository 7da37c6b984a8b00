// Stand-in for the host's Layer Stack Manager engine type Melnotro.LayerStackManager.Abstractions.TransmissionLineId.
using System;

namespace Melnotro.LayerStackManager.Abstractions
{
    public struct TransmissionLineId
    {
        public TransmissionLineId(Guid id)
        {
            Id = id;
        }

        public Guid Id { get; }
    }
}
