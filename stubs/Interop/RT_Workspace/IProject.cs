// Stand-in for the host's interop interface RT_Workspace.IProject.
namespace RT_Workspace
{
    public interface IProject
    {
    }
}
