// Stand-in for the host's interop interface Rt_Schematic.ISch_HarnessShield.
namespace Rt_Schematic
{
    public interface ISch_HarnessShield : ISch_Rectangle
    {
        TRotationBy90 GetState_Orientation();
        void SetState_Orientation(TRotationBy90 value);
        THarnessShieldStyle GetState_Style();
        void SetState_Style(THarnessShieldStyle value);
        RT_Workspace.TComponentKind GetState_ComponentKind();
        void SetState_ComponentKind(RT_Workspace.TComponentKind value);
    }
}
