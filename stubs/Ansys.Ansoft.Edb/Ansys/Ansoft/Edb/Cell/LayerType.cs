// Stand-in for the Ansys EDB library's Ansys.Ansoft.Edb.Cell.LayerType: the kinds of stackup layer.
namespace Ansys.Ansoft.Edb.Cell
{
    public enum LayerType
    {
        SignalLayer,
        DielectricLayer,
        SilkscreenLayer,
        SolderMaskLayer,
        PasteLayer
    }
}
