// Stand-in for the host's interop interface Rt_Schematic.ISch_ReuseSheetSymbol.
namespace Rt_Schematic
{
    public interface ISch_ReuseSheetSymbol : ISch_SheetSymbol
    {
    }
}
