// Stand-in for the Ansys EDB library's Ansys.Ansoft.Edb.Cell.LayerMap: a map between layout layer ids and padstack layer ids.
using System.Collections.Generic;
using System.Linq;

namespace Ansys.Ansoft.Edb.Cell
{
    public class LayerMap
    {
        private readonly UniqueDirection direction;

        public LayerMap(UniqueDirection direction)
        {
            this.direction = direction;
        }

        public Dictionary<int, int> Mappings { get; } = new Dictionary<int, int>();

        public void SetMapping(int upperId, int lowerId) => Mappings[upperId] = lowerId;

        public override string ToString() => string.Join(",", Mappings.Select(m => m.Key + ">" + m.Value));
    }
}
