// Stand-in for the host's Layer Stack Manager integration type Melnotro.LayerStackManager.Integrations.Board.SubStackLayerItem.
using Melnotro.LayerStackManager;

namespace Melnotro.LayerStackManager.Integrations.Board
{
    public class SubStackLayerItem
    {
        public SubStackLayerItem(LayerId id, string name)
        {
            Id = id;
            Name = name;
        }

        public LayerId Id { get; }

        public string Name { get; }
    }
}
