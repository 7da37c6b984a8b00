// Stand-in for the host's interop interface RT_Workspace.IBus.
namespace RT_Workspace
{
    public interface IBus : IDMObject
    {
        string DM_FullBusName();
        int DM_WireCount();
        INet DM_Wires(int index);
        int DM_SectionCount();
        INet DM_Sections(int index);
    }
}
