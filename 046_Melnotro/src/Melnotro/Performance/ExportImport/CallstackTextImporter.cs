using System.IO;

namespace Melnotro.Performance.ExportImport
{
    /// <summary>
    /// Represents a base class for Callstack item text importers.
    /// </summary>
    /// <remarks>
    /// This is a convenience class, see <see cref="CallstackImporter"/> class.
    /// </remarks>
    public abstract class CallstackTextImporter : CallstackImporter
    {
        /// <summary>
        /// Imports a Callstack item from a stream that uses <see cref="CallstackImporter.ImportFromText"/> method and reads it by using a text reader,
        /// thus it's basically a stream to text converter.
        /// </summary>
        /// <param name="stream">A stream to use.</param>
        public override void ImportFromStream(Stream stream, out ICallstackList callstacks, out IParameters parameters)
        {
            // Disposing the reader also closes the caller's stream.
            using (StreamReader reader = new StreamReader(stream))
            {
                string value = reader.ReadToEnd();
                ImportFromText(value, out callstacks, out parameters);
            }
        }
    }
}
