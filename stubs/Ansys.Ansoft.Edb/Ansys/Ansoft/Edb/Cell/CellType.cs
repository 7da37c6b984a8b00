// Stand-in for the Ansys EDB library's Ansys.Ansoft.Edb.Cell.CellType: the kinds of cell.
namespace Ansys.Ansoft.Edb.Cell
{
    public enum CellType
    {
        kCircuitCell
    }
}
