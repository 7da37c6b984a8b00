// Stand-in for the host's interop enum Rt_Schematic.TSheetSymbolType.
namespace Rt_Schematic
{
    public enum TSheetSymbolType
    {
        eStandard,
        eDeviceSheet,
        eManagedSheet,
        ESheetDC = eDeviceSheet,
        eSheetSymbol_Device = eDeviceSheet,
        ESheetAC = eManagedSheet + 1,
        ssSheet = eStandard,
        ssManagedSheet = eManagedSheet,
        ssFile = ESheetAC + 1
    }
}
