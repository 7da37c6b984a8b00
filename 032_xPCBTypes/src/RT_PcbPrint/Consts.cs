/*
 * Names the INI file and section that hold PCB print options.
 */
namespace RT_PcbPrint
{
    public class Consts
    {
        public const string cPCBPrintIniFileName = "PCBPrint.Ini";
        public const string cPCBPrintIniSection = "PCBOptions";
    }
}
