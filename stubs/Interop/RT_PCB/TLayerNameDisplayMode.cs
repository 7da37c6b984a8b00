// Stand-in for the host's interop enum RT_PCB.TLayerNameDisplayMode.
namespace RT_PCB
{
    public enum TLayerNameDisplayMode
    {
        eLayerNameDisplay_EnglishForComponentLayers
    }
}
