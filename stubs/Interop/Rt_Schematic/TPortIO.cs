// Stand-in for the host's interop enum Rt_Schematic.TPortIO.
namespace Rt_Schematic
{
    public enum TPortIO
    {
        P_Bidirectional,
        P_Input,
        P_Output,
        P_Unspecified
    }
}
