using System.Collections.Generic;

namespace Melnotro.Performance;

/// <summary>
/// Options for PDB symbols resolvers.
/// </summary>
public interface IPdbSymbolsResolverOptions
{
    /// <summary>
    /// Gets search paths for locating local PDB symbols.
    /// </summary>
    IList<string> PdbPaths { get; }

    /// <summary>
    /// Gets or sets a search cache path for indexing PDB files.
    /// </summary>
    string PdbCachePath { get; set; }

    /// <summary>
    /// Gets or sets a value indicating whether search PDB in the web if not found in the local path and cache.
    /// </summary>
    bool SearchInWeb { get; set; }
}
