// Stand-in for the host's interop interface Rt_Schematic.ISch_HarnessLayoutLabel.
namespace Rt_Schematic
{
    public interface ISch_HarnessLayoutLabel : ISch_Label
    {
        ISch_BasicContainer GetState_SchBasicContainer();
        void SetState_FontId(int value);
        void SetState_Orientation(TRotationBy90 value);
        THorizontalAlign GetState_Alignment();
        void SetState_Alignment(THorizontalAlign value);
        bool GetState_ShowOnlyFirstLine();
        void SetState_ShowOnlyFirstLine(bool value);
        uint GetState_TextColor();
        void SetState_TextColor(uint value);
        RT_Workspace.TComponentKind GetState_ComponentKind();
        void SetState_ComponentKind(RT_Workspace.TComponentKind value);
    }
}
