// Stand-in for the host's interop interface Rt_Schematic.ISch_HarnessDocument.
namespace Rt_Schematic
{
    public interface ISch_HarnessDocument : ISch_Sheet
    {
        THarnessLengthUnit GetState_LengthUnit();
        void SetState_LengthUnit(THarnessLengthUnit value);
    }
}
