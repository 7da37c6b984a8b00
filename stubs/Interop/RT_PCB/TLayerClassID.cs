// Stand-in for the host's interop enum RT_PCB.TLayerClassID.
namespace RT_PCB
{
    public enum TLayerClassID
    {
        eLayerClass_SolderMask,
        eLayerClass_Paste,
        eLayerClass_Signal,
        eLayerClass_InternalPlane,
        eLayerClass_Electrical,
        eLayerClassPlaneSplit,
        eLayerClassSignal,
        eLayerClass_Physical,
        ePCBLayerClass_Physical = eLayerClass_Physical
    }
}
