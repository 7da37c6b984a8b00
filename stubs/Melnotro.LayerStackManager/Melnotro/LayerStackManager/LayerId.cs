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

        public static bool operator ==(LayerId a, LayerId b) => a.Id == b.Id && a.StackId == b.StackId;

        public static bool operator !=(LayerId a, LayerId b) => !(a == b);

        public override bool Equals(object obj) => obj is LayerId other && this == other;

        public override int GetHashCode() => Id.GetHashCode() ^ StackId.GetHashCode();
    }
}
