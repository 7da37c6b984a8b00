// Stand-in for the host's interop interface RT_Workspace.IPart_Sch.
namespace RT_Workspace
{
    public interface IPart_Sch
    {
    }
}
