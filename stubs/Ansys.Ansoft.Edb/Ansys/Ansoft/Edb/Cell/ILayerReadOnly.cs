// Stand-in for the Ansys EDB library's Ansys.Ansoft.Edb.Cell.ILayerReadOnly: a layer as read.
namespace Ansys.Ansoft.Edb.Cell
{
    public interface ILayerReadOnly
    {
        int GetLayerId();
        string GetName();
    }
}
