using System.IO;
using Ionic.Zip;

namespace Melnotro.Performance.ExportImport
{
    /// <summary>
    /// Represents a Callstack data file in zip format that contains PrfRpt file.
    /// </summary>
    public sealed class ZipMelnotroCallstackExporter : CallstackStreamExporter
    {
        /// <summary>
        /// Wraps the report produced by MelnotroCallstackExporter in a zip archive as a single
        /// ProfilerData.PrfRpt entry.
        /// </summary>
        public override void ExportToStream(Stream stream, ICallstackList callstacks, IParameters parameters)
        {
            using (MemoryStream memoryStream = new MemoryStream())
            using (ZipFile zip = new ZipFile())
            {
                new MelnotroCallstackExporter().ExportToStream(memoryStream, callstacks, parameters);
                // Rewinds so the zip entry reads the report from its start; without this the entry
                // would be empty.
                memoryStream.Position = 0;
                zip.AddEntry("ProfilerData.PrfRpt", memoryStream);
                zip.Save(stream);
            }
        }
    }
}
