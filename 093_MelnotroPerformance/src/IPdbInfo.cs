using System;

namespace Melnotro.Performance;

/// <summary>
/// Interface of PDB Info. This information is used for symbols resolution.
/// </summary>
public interface IPdbInfo
{
    /// <summary>
    /// Gets or sets the PDB guid - used to identify correct PDB on symbol server.
    /// </summary>
    Guid PdbGuid { get; set; }

    /// <summary>
    /// Gets or sets the PDB age - used to identify correct PDB on symbol server.
    /// </summary>
    int PdbAge { get; set; }

    /// <summary>
    /// Gets or sets the PDB name - so we can look in symbol servers.
    /// </summary>
    string PdbName { get; set; }

    /// <summary>
    /// Checks if a PDB information is empty.
    /// </summary>
    /// <returns>Returns true if the PDB guid, age and name are empty.</returns>
    bool IsEmpty();

    /// <summary>
    /// Compares this instance with a specified PDB info value.
    /// </summary>
    /// <param name="other">Another PDB info object.</param>
    /// <returns>True if the 'other' value and this are equals.</returns>
    bool IsEqualTo(IPdbInfo other);
}
