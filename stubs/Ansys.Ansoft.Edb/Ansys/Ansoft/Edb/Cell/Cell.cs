// Stand-in for the Ansys EDB library's Ansys.Ansoft.Edb.Cell.Cell: a circuit cell with its layout.
using Ansys.Ansoft.Edb;

namespace Ansys.Ansoft.Edb.Cell
{
    public class Cell : ObjBase
    {
        private readonly Layout layout = new Layout();

        public static Cell Create(Database database, CellType type, string name)
        {
            var cell = new Cell { Name = name };
            database.Objects.Add(cell);
            return cell;
        }

        public Layout GetLayout() => layout;

        public override string Describe() => "cell " + Name;
    }
}
