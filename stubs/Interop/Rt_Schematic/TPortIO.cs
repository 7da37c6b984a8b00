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
        eUnspecified = P_Unspecified,
        Bidirectional = P_Bidirectional,
        eUnknownIO = P_Unspecified,
        eInput = P_Input,
        eOutput = P_Output,
        eBidirectional = P_Bidirectional,
        ePI_Input = P_Input,
        ePI_InputOutput = P_Bidirectional,
        ePI_Output = P_Output,
        ePI_Unspecified = P_Unspecified,
        ePortIO_Unspecified = P_Unspecified,
        ePortIO_Output = P_Output,
        ePortIO_Input = P_Input,
        ePortIO_Bidirectional = P_Bidirectional,
        ePortInput = P_Input,
        ePortOutput = P_Output,
        ePortBidirectional = P_Bidirectional
    }
}
