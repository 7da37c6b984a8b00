// Stand-in for the Ansys EDB library's Ansys.Ansoft.Edb.Cell.Net: a named net of a layout.
using System.Linq;
using Ansys.Ansoft.Edb;

namespace Ansys.Ansoft.Edb.Cell
{
    public class Net : ObjBase
    {
        public static Net FindByName(Layout layout, string name) => layout.Objects.OfType<Net>().FirstOrDefault(n => n.Name == name);

        public static Net Create(Layout layout, string name) => layout.Add(new Net { Name = name });

        public override string Describe() => "net " + Name;
    }
}
