// Stand-in for the host's interop interface Rt_Schematic.IManagedSheetParentSymbolsInfo: the parent sheet symbols of a managed sheet.
namespace Rt_Schematic
{
    public interface IManagedSheetParentSymbolsInfo
    {
    }
}
