using System.IO;

namespace Melnotro.Performance.ExportImport
{
    /// <summary>
    /// Represents a base class for any Callstack item importers.
    /// </summary>
    public abstract class CallstackImporter : ICallstackImporter
    {
        /// <summary>
        /// Imports [..] from a stream.
        /// </summary>
        public abstract void ImportFromStream(Stream stream, out ICallstackList callstacks, out IParameters parameters);

        /// <summary>
        /// Imports [..] by using text.
        /// </summary>
        public abstract void ImportFromText(string value, out ICallstackList callstacks, out IParameters parameters);

        /// <summary>
        /// Imports [..] by using a file as the source.
        /// </summary>
        public void ImportFromFile(string fileName, out ICallstackList callstacks, out IParameters parameters)
        {
            // FileShare.Read lets other readers open the file while it is being imported.
            using (FileStream stream = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.Read))
            {
                ImportFromStream(stream, out callstacks, out parameters);
            }
        }

        /// <summary>
        /// Imports [..] by using bytes.
        /// </summary>
        public void ImportFromBytes(byte[] bytes, out ICallstackList callstacks, out IParameters parameters)
        {
            using (MemoryStream memoryStream = new MemoryStream())
            using (BinaryWriter writer = new BinaryWriter(memoryStream))
            {
                // Copies the bytes into a stream so byte input goes through the same
                // ImportFromStream path as files.
                writer.Write(bytes);
                // Rewinds after writing; otherwise the importer would start at the end and read
                // nothing.
                memoryStream.Position = 0;
                ImportFromStream(memoryStream, out callstacks, out parameters);
            }
        }
    }
}
