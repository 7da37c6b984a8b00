/*
 * Constants for KiCad PCB import: electrical layer counts per file version, and a default font id.
 */
namespace SDKImporter.KiCad.PCB
{
    public class PCBConsts
    {
        public PCBConsts()
        {
        }

        public const int Version2or3ElectricalLayers = 15;
        public const int Version4or5ElectricalLayers = 31;

        public const int PcbDefaultFontId = 2;
    }
}
