// Stand-in for the Ansys EDB library's Ansys.Ansoft.Edb.Cell.Primitive.ComponentGroup: a placed component: its pads, part and kind.
using System.Collections.Generic;
using System.Linq;
using Ansys.Ansoft.Edb.Cell;
using Ansys.Ansoft.Edb;

namespace Ansys.Ansoft.Edb.Cell.Primitive
{
    public class ComponentGroup : ObjBase
    {
        private readonly List<PadstackInstance> members = new List<PadstackInstance>();
        private string partName;
        private ComponentType type;

        public static ComponentGroup Create(Layout layout, string name, string partName) =>
            layout.Add(new ComponentGroup { Name = name, partName = partName });

        public void AddMember(PadstackInstance member) => members.Add(member);
        public void SetComponentType(ComponentType componentType) => type = componentType;

        public override string Describe() => $"component {Name} {partName} {type} " + string.Join(",", members.Select(m => m.Name));
    }
}
