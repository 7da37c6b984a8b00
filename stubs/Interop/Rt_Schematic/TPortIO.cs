// Stand-in for the host's interop enum Rt_Schematic.TPortIO.
namespace Rt_Schematic
{
    public enum TPortIO
    {
        P_Bidirectional,
        P_Input,
        P_Output,
        P_Unspecified,
        Unspecified = P_Unspecified,
        Output = P_Output,
        Input = P_Input,
        Bidirect = P_Bidirectional,
        eUnspecified = P_Unspecified
    }
}
