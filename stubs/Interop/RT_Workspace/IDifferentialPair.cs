// Stand-in for the host's interop interface RT_Workspace.IDifferentialPair.
namespace RT_Workspace
{
    public interface IDifferentialPair : IDMObject
    {
        string DM_Name();
        INet DM_PositiveNet();
        INet DM_NegativeNet();
    }
}
