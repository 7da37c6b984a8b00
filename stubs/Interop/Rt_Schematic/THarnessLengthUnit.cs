// Stand-in for the host's interop enum Rt_Schematic.THarnessLengthUnit.
namespace Rt_Schematic
{
    public enum THarnessLengthUnit
    {
        HARNESS_LENGTH_UNIT_METRIC,
        eMM
    }
}
