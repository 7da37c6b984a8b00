// Stand-in for the host's interop enum Rt_Schematic.THarnessWireLengthType.
namespace Rt_Schematic
{
    public enum THarnessWireLengthType
    {
        eHarnessWireLengthTypeCalculated,
        eHarnessWireLengthTypeMCAD,
        eHarnessWireLengthTypeManual,
        eWireLengthType_Length,
        eWireLengthType_Offset
    }
}
