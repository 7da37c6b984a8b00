// Stand-in for the host's interop enum RT_Workspace.TPCBClassMemberKind.
namespace RT_Workspace
{
    public enum TPCBClassMemberKind
    {
        eClassMemberKind_Component,
        eClassMemberKind_Net,
        eClassMemberKind_ClassCluster
    }
}
