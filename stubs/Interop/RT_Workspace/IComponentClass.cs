// Stand-in for the host's interop interface RT_Workspace.IComponentClass.
namespace RT_Workspace
{
    public interface IComponentClass
    {
        int DM_MemberCount();
        string DM_Members(int index);
        string DM_Name();
    }
}
