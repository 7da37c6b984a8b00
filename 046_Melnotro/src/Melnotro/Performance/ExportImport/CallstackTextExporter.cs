using System.IO;

namespace Melnotro.Performance.ExportImport
{
    /// <summary>
    /// Represents a base class for Callstack item text exporters.
    /// </summary>
    /// <remarks>
    /// This is a convenience class, see <see cref="CallstackExporter"/> class.
    /// </remarks>
    public abstract class CallstackTextExporter : CallstackExporter
    {
        /// <summary>
        /// Exports a Callstack item to a stream that uses <see cref="CallstackExporter.ExportToText"/> method and writes it by using a text writer,
        /// thus it's basically a text to stream converter.
        /// </summary>
        /// <param name="stream">A stream to use.</param>
        public override void ExportToStream(Stream stream, ICallstackList callstacks, IParameters parameters)
        {
            // Disposing the StreamWriter also closes the caller's stream, so it cannot be used
            // after this call.
            using (StreamWriter writer = new StreamWriter(stream))
            {
                // Whatever ExportToText produces is written through the StreamWriter's default
                // encoding.
                writer.Write(ExportToText(callstacks, parameters));
            }
        }
    }
}
