/*
 * Maps a pin's electrical type to a port direction: input, bidirectional and output map to
 * matching directions, and every other electrical type becomes unspecified.
 */
using SCHInterfaces;

namespace Melnotro.Sch.DataModel.EngineObjects.Utils
{
    public static class PinUtils
    {
        public static Rt_Schematic.TPortIO PinToPortIo(ISchPin pin)
        {
            switch (pin.GetState_Electrical())
            {
                case Rt_Schematic.TPinElectrical.eElectricInput:
                    return Rt_Schematic.TPortIO.ePI_Input;
                case Rt_Schematic.TPinElectrical.eElectricBidi:
                    return Rt_Schematic.TPortIO.ePI_InputOutput;
                case Rt_Schematic.TPinElectrical.eElectricOutput:
                    return Rt_Schematic.TPortIO.ePI_Output;
                default:
                    return Rt_Schematic.TPortIO.ePI_Unspecified;
            }
        }
    }
}
