using System.IO;

namespace Melnotro.Performance;

/// <summary>
/// Interface to export callstack list to XML.
/// </summary>
public interface ICallstackExporter
{
    /// <summary>
    /// Exports callstack list to a file.
    /// </summary>
    /// <param name="fileName">The file path.</param>
    /// <param name="callstacks">An ICallstack list object.</param>
    /// <param name="parameters">Common parameters..</param>
    void ExportToFile(string fileName, ICallstackList callstacks, IParameters parameters);

    /// <summary>
    /// Exports callstack list to a byte array.
    /// </summary>
    /// <param name="callstacks">An ICallstack list object.</param>
    /// <param name="parameters">Common parameters.</param>
    /// <returns>Returns a byte array that represents the XML.</returns>
    byte[] ExportToBytes(ICallstackList callstacks, IParameters parameters);

    /// <summary>
    /// Exports callstack list to a raw stream.
    /// </summary>
    /// <param name="stream">A stream object.</param>
    /// <param name="callstacks">An ICallstack list object.</param>
    /// <param name="parameters">Common parameters..</param>
    void ExportToStream(Stream stream, ICallstackList callstacks, IParameters parameters);

    /// <summary>
    /// Exports callstack list to a string.
    /// </summary>
    /// <param name="callstacks">An ICallstack list object.</param>
    /// <param name="parameters">Common parameters.</param>
    /// <returns>Returns a string that represents the XML.</returns>
    string ExportToText(ICallstackList callstacks, IParameters parameters);
}
