// Stand-in for the Ansys EDB library's Ansys.Ansoft.Edb.Cell.LayerTypeSet: the sets of layers a layer collection lists.
namespace Ansys.Ansoft.Edb.Cell
{
    public enum LayerTypeSet
    {
        AllLayerSet,
        SignalLayerSet
    }
}
