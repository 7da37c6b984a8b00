/*
 * Enumerates file formats, including PCB and schematic variants, their libraries, and exchange
 * formats such as Gerber, ODB and STEP.
 */
namespace Melnotro.Comparison.Contracts.Report
{
    public enum FileFormat
    {
        /// <summary>
        /// Unknown comes first, so it is the enum's default value of zero.
        /// </summary>
        Unknown,
        PcbBinary,
        CspcbBinary,
        CmpcbBinary,
        PcbAscii,
        PcbJson,
        Graphite,
        UpverterPolyPour,
        PcbLibrary,
        SchBinary,
        SchAscii,
        SchJson,
        SchLibrary,
        Upverter,
        Svg,
        Camtastic,
        Gerber,
        Odb,
        Step,
        SchJsonLibrary,
        PcbJsonLibrary,
        MvSvg,
        GraphiteData,
        GraphiteMetadata
    }
}
