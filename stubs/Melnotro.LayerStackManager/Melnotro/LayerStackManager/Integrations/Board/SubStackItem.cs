// Stand-in for the host's Layer Stack Manager integration type Melnotro.LayerStackManager.Integrations.Board.SubStackItem.
using System;

namespace Melnotro.LayerStackManager.Integrations.Board
{
    public class SubStackItem
    {
        public SubStackItem(Guid id, string name)
        {
            Id = id;
            Name = name;
        }

        public Guid Id { get; }

        public string Name { get; }
    }
}
