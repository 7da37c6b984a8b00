using System.IO;

namespace Melnotro.Performance;

/// <summary>
/// Interface to import callstack list from XML.
/// </summary>
public interface ICallstackImporter
{
    /// <summary>
    /// Imports callstack list from file.
    /// </summary>
    /// <param name="fileName">The file path.</param>
    /// <param name="callstacks">Out list of callstacks in the file.</param>
    /// <param name="parameters">Out common parameters.</param>
    void ImportFromFile(string fileName, out ICallstackList callstacks, out IParameters parameters);

    /// <summary>
    /// Imports callstack list from a byte array.
    /// </summary>
    /// <param name="bytes">A byte array that represents the XML.</param>
    /// <param name="callstacks">Out list of callstacks in the byte array.</param>
    /// <param name="parameters">Out common parameters.</param>
    void ImportFromBytes(byte[] bytes, out ICallstackList callstacks, out IParameters parameters);

    /// <summary>
    /// Imports callstack list from a raw stream.
    /// </summary>
    /// <param name="stream">A stream object.</param>
    /// <param name="callstacks">Out list of callstacks imported from the stream.</param>
    /// <param name="parameters">Out common parameters.</param>
    void ImportFromStream(Stream stream, out ICallstackList callstacks, out IParameters parameters);

    /// <summary>
    /// Imports callstack list from a string.
    /// </summary>
    /// <param name="value">A string that represents the XML.</param>
    /// <param name="callstacks">Out list of callstacks in the string.</param>
    /// <param name="parameters">Out common parameters.</param>
    void ImportFromText(string value, out ICallstackList callstacks, out IParameters parameters);
}
