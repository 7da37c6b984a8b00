namespace Melnotro.Performance;

/// <summary>
/// This interface enables finding PDB symbols from various resources.
/// </summary>
public interface IPdbSymbolsResolver
{
    /// <summary>
    /// Gets a options for PDB symbols resolver.
    /// </summary>
    IPdbSymbolsResolverOptions Options { get; }

    /// <summary>
    /// Reads the PDB information from a specified PE image.
    /// </summary>
    /// <param name="dllOrExePath">A path to a PE format image (.DLL or .EXE).</param>
    /// <returns>A PDB information object.</returns>
    IPdbInfo ReadPdbInfoFromPEImage(string dllOrExePath);

    /// <summary>
    /// Write PDB information to a callstack list.
    /// </summary>
    /// <param name="callstacks">A list of CallstackFrame added module infos.</param>
    void WriteSymbolsToCallstacks(ICallstackList callstacks);
}
