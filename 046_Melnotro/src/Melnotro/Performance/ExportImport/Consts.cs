/*
 * Shared string constants for export and import: file extensions for the profiler report, its zip
 * form and the entry inside it, the PerfView XML extension, and the lines framing Base64 callstack
 * text.
 */
namespace Melnotro.Performance.ExportImport
{
    /// <summary>
    /// Constants for Export/Import classes.
    /// </summary>
    public class Consts
    {
        public const string MelnotroCallstackFileExtension = ".PrfRpt";
        public const string MelnotroCallstackFileZipExtension = ".zip";
        public const string MelnotroCallstackFileZipEntry = "ProfilerData.PrfRpt";

        public const string PerfViewXmlFileExtension = ".PerfView.XML";

        public const string CallstackBase64Prefix = "====== Melnotro Callstack Begin ======";
        public const string CallstackBase64Suffix = "====== Melnotro Callstack End ======";
    }
}
