// Stand-in for the host's interop interface RT_Workspace.IObjectClassCluster.
namespace RT_Workspace
{
    public interface IObjectClassCluster : IDMObject
    {
        string DM_Name();
        int DM_MemberCountAllKinds();
        int DM_MemberCount(TPCBClassMemberKind kind);
        string DM_Members(TPCBClassMemberKind kind, int index);
    }
}
