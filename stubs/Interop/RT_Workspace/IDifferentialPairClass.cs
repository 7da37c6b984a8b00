// Stand-in for the host's interop interface RT_Workspace.IDifferentialPairClass.
namespace RT_Workspace
{
    public interface IDifferentialPairClass : IDMObject
    {
    }
}
