// Stand-in for the Ansys EDB library's Ansys.Ansoft.Edb.Cell.UniqueDirection: which side of a layer map is unique.
namespace Ansys.Ansoft.Edb.Cell
{
    public enum UniqueDirection
    {
        UniqueInUpper
    }
}
