// Stand-in for the host's interop interface RT_Workspace.IRule.
namespace RT_Workspace
{
    public interface IRule : IDMObject
    {
    }
}
