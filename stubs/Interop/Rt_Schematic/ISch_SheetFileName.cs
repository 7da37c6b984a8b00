// Stand-in for the host's interop interface Rt_Schematic.ISch_SheetFileName.
namespace Rt_Schematic
{
    public interface ISch_SheetFileName : ISch_ComplexText
    {
        void SetState_IsHidden(bool value);
        ISch_BasicContainer GetState_SchBasicContainer();
    }
}
