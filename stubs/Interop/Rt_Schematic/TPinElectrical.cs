// Stand-in for the host's interop enum Rt_Schematic.TPinElectrical.
namespace Rt_Schematic
{
    public enum TPinElectrical
    {
        eElectricInput,
        eElectricIO,
        eElectricOutput,
        eElectricOpenCollector,
        eElectricPassive,
        eElectricHiZ,
        eElectricOpenEmitter,
        eElectricPower,
        eElectricBidi = eElectricIO,
        ePeInput = eElectricInput,
        ePeIO = eElectricIO,
        ePeOutput = eElectricOutput,
        ePePassive = eElectricPassive,
        Input = eElectricInput,
        Output = eElectricOutput,
        Bidirectionnal = eElectricIO
    }
}
