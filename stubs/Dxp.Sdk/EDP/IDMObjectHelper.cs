// Stand-in for the host SDK's EDP.IDMObjectHelper: indexed members of a design object as calls.
namespace EDP
{
    public static class IDMObjectHelper
    {
        public static RT_Workspace.IParameter DM_Parameters(RT_Workspace.IDMObject container, int index) => container.DM_Parameters(index);
    }
}
