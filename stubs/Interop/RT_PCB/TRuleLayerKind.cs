// Stand-in for the host's interop enum RT_PCB.TRuleLayerKind.
namespace RT_PCB
{
    public enum TRuleLayerKind
    {
        eRuleLayer_SameLayer,
        eRuleLayer_AdjacentLayers
    }
}
