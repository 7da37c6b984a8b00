// Stand-in for the host's interop interface Rt_Schematic.ISch_SheetName.
namespace Rt_Schematic
{
    public interface ISch_SheetName : ISch_ComplexText
    {
        ISch_BasicContainer GetState_SchBasicContainer();
        void SetState_IsHidden(bool value);
    }
}
