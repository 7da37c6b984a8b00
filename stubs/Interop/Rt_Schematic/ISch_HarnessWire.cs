// Stand-in for the host's interop interface Rt_Schematic.ISch_HarnessWire.
namespace Rt_Schematic
{
    public interface ISch_HarnessWire : ISch_Wire, ISch_ParametrizedGroup
    {
        void Add_Parameter(string name, string value, out ISch_Parameter parameter);
        void Remove_Parameter(ISch_Parameter parameter);
        void SaveProperties();
        uint GetState_SecondaryColor();
        void SetState_SecondaryColor(uint value);
        uint GetState_TertiaryColor();
        void SetState_TertiaryColor(uint value);
        uint GetState_BorderColor();
        void SetState_BorderColor(uint value);
        RT_Workspace.TComponentKind GetState_ComponentKind();
        void SetState_ComponentKind(RT_Workspace.TComponentKind value);
    }
}
