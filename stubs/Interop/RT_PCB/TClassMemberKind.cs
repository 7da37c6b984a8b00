// Stand-in for the host's interop enum RT_PCB.TClassMemberKind.
namespace RT_PCB
{
    public enum TClassMemberKind
    {
        eClassMemberKind_DifferentialPair,
        ePCB_ClassKind_DiffPair,
        eClass_Net,
        eClass_DiffPair,
        eClassMemberKind_Net,
        eClassMemberKind_PinPair,
        Net,
        DifferentialPair
    }
}
