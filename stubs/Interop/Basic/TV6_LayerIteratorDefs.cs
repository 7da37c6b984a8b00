// Stand-in for the host's interop enum Basic.TV6_LayerIteratorDefs: which layers a board's layer iterator walks.
namespace Basic
{
    public enum TV6_LayerIteratorDefs
    {
        eLIDF_AllLayers
    }
}
