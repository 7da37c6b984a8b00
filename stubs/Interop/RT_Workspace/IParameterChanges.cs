// Stand-in for the host's interop interface RT_Workspace.IParameterChanges.
namespace RT_Workspace
{
    public interface IParameterChanges
    {
    }
}
