/*
 * Maps each FileFormat value to the readable label that names an output format in a report. It is
 * an extension method, so callers can write format.GetFileFormatDescription(). Each label is a
 * fixed literal, and the method has no other state or side effects.
 */
namespace Melnotro.Comparison.Contracts.Report
{
    public static class FileFormatHelper
    {
        public static string GetFileFormatDescription(this FileFormat format)
        {
            switch (format)
            {
                case FileFormat.PcbBinary:
                    return "PCB Binary";
                case FileFormat.CspcbBinary:
                    return "Circuit Studio PCB Binary";
                case FileFormat.CmpcbBinary:
                    return "Circuit Maker PCB Binary";
                case FileFormat.PcbAscii:
                    return "PCB ASCII";
                case FileFormat.PcbJson:
                    return "PCB JSON";
                case FileFormat.PcbJsonLibrary:
                    return "PCB JSON Library";
                case FileFormat.PcbLibrary:
                    return "PCB Library";
                case FileFormat.SchBinary:
                    return "SCH Binary";
                case FileFormat.SchJson:
                    return "SCH JSON";
                case FileFormat.SchJsonLibrary:
                    return "SCH JSON Library";
                case FileFormat.SchAscii:
                    return "SCH ASCII";
                case FileFormat.SchLibrary:
                    return "SCH Library";
                case FileFormat.Upverter:
                    return "Upverter";
                case FileFormat.Svg:
                    return "SVG";
                case FileFormat.Graphite:
                    return "PCB Graphite";
                case FileFormat.UpverterPolyPour:
                    return "Upverter Polygon Pour";
                case FileFormat.Camtastic:
                    return "Camtastic";
                case FileFormat.Gerber:
                    return "Gerber";
                case FileFormat.Odb:
                    return "ODB";
                case FileFormat.Step:
                    return "Step";
                // MvSvg gets its own capitalised label, distinct from plain SVG.
                case FileFormat.MvSvg:
                    return "MVSVG";
                // Any value without its own case, including an integer cast to FileFormat, yields
                // "Unknown" rather than throwing, so a new format needs a case here to get a
                // proper label.
                default:
                    return "Unknown";
            }
        }
    }
}
