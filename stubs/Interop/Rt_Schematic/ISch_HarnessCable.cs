// Stand-in for the host's interop interface Rt_Schematic.ISch_HarnessCable.
namespace Rt_Schematic
{
    public interface ISch_HarnessCable : ISch_Rectangle
    {
        TRotationBy90 GetState_Orientation();
        void SetState_Orientation(TRotationBy90 value);
        RT_Workspace.TComponentKind GetState_ComponentKind();
        void SetState_ComponentKind(RT_Workspace.TComponentKind value);
    }
}
