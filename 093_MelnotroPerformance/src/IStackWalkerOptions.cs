using System;

namespace Melnotro.Performance;

/// <summary>
/// Stack walker options in IStackWalker.
/// </summary>
[CLSCompliant(false)]
public interface IStackWalkerOptions
{
    /// <summary>
    /// Gets or sets a value indicating whether resolve debug symbols (DbgHelp).
    /// </summary>
    bool CollectDebugSymbols { get; set; }

    /// <summary>
    /// Gets or sets additional path to resolve debug symbols (DbgHelp).
    /// </summary>
    string DebugSymbolsPath { get; set; }

    /// <summary>
    /// Gets or sets a value indicating whether include managed frames.
    /// </summary>
    bool CollectManagedFrames { get; set; }

    /// <summary>
    /// Gets or sets a value indicating whether include internal debug info in the exception.
    /// </summary>
    bool CollectInternalDebugInfo { get; set; }

    /// <summary>
    /// Returns a string with the current options of StackWalker.
    /// </summary>
    /// <returns>A string representing the IStackWalkerOptions.</returns>
    string ToString();
}
