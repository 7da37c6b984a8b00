// Stand-in for the host's interop interface RT_Workspace.IParameterChange.
namespace RT_Workspace
{
    public interface IParameterChange
    {
    }
}
