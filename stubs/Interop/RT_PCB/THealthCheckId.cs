// Stand-in for the host's interop enum RT_PCB.THealthCheckId.
namespace RT_PCB
{
    public enum THealthCheckId
    {
        eHC_ZeroAreaShapes,
        eHC_SelfIntersections,
        eHC_DuplicatedComponentDesignators,
        eHC_360degreesAngles,
        eHC_ComponentOnNonSignalLayer,
        eHC_ReferencePointOutsideArea,
        eHC_HoleLengthLessSize,
        eHC_PinPairBroken,
        eHC_LayerIndicesDispute,
        eHC_PanelizedPcbStackDispute,
        eHC_RuleBroken,
        ViaNoDrillSpan
    }
}
