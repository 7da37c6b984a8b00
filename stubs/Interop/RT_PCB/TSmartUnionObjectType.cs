// Stand-in for the host's interop enum RT_PCB.TSmartUnionObjectType.
namespace RT_PCB
{
    public enum TSmartUnionObjectType
    {
        eSmartUnionObjectTypeStitching,
        eSmartUnion_DrillTable,
        eSmartUnion_LayerStack
    }
}
