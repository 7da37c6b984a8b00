// Stand-in for the host's interop enum RT_PCB.TSmartUnionAlignmentType.
namespace RT_PCB
{
    public enum TSmartUnionAlignmentType
    {
        TextBottomLeft,
        eSmartUnionAlignmentType_CloseIn,
        eSmartUnionAlignmentType_FarOut
    }
}
