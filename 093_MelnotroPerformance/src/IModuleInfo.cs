using System.Diagnostics;

namespace Melnotro.Performance;

/// <summary>
/// Provides information about a module loaded into a callstack.
/// </summary>
public interface IModuleInfo
{
    /// <summary>
    /// Gets or sets the base address of where the module has been mapped.
    /// </summary>
    long ModuleBase { get; set; }

    /// <summary>
    /// Gets or sets the path contained in debug symbols.
    /// </summary>
    string LoadPath { get; set; }

    /// <summary>
    /// Gets or sets the size of the DLL or EXE.
    /// </summary>
    long Size { get; set; }

    /// <summary>
    /// Gets or sets the PDB Info of module.
    /// </summary>
    IPdbInfo PdbInfo { get; set; }

    /// <summary>
    /// Compares this instance with a specified IModuleInfo value.
    /// </summary>
    /// <param name="other">Another module info object.</param>
    /// <returns>True if the 'other' value and this are equals.</returns>
    bool IsEqualTo(IModuleInfo other);
}
