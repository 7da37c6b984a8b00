// Stand-in for the host's interop interface RT_Workspace.IComponentParameterVariation_Sch.
namespace RT_Workspace
{
    public interface IComponentParameterVariation_Sch
    {
        string get_PhysicalName();
    }
}
