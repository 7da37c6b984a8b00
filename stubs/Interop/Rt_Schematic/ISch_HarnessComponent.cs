// Stand-in for the host's interop interface Rt_Schematic.ISch_HarnessComponent.
namespace Rt_Schematic
{
    public interface ISch_HarnessComponent : ISch_Component
    {
        string GetState_WiringDiagramOriginUniqueId();
        RT_Workspace.IProject GetProject();
        ISch_Parameter GetState_SchParameterByName(string name);
    }
}
