// Stand-in for the host's interop interface RT_Workspace.ILine.
namespace RT_Workspace
{
    public interface ILine : IDMObject, INetItem
    {
        int DM_LX();
        int DM_LY();
        int DM_HX();
        int DM_HY();
    }
}
