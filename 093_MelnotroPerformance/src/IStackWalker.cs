using System;
using System.Diagnostics.CodeAnalysis;

namespace Melnotro.Performance;

/// <summary>
/// Main interface of the stack walker/tracer (StackWalk64) and symbols resolution (ImageHlp).
/// </summary>
[CLSCompliant(false)]
public interface IStackWalker
{
    /// <summary>
    /// Gets the debug symbols loader options (DbgHelp).
    /// </summary>
    IStackWalkerOptions Options { get; }

    /// <summary>
    /// Captures the callstack from a thread in the current process.
    /// </summary>
    /// <param name="threadId">The system thread ID of a thread in the current process.
    /// If the value is -1, gets the callstack of the current thread.</param>
    /// <returns>A instance of ICallstack.</returns>
    ICallstack GetThreadCallstack(int threadId);

    /// <summary>
    /// Captures the callstack from a thread in the current process.
    /// </summary>
    /// <param name="threadId">
    /// The system thread ID of a thread in the current process.
    /// If the value is -1, gets the callstack of the current thread.
    /// </param>
    /// <param name="context">
    /// A pointer to the context (CONTEXT*).
    /// If the value is 0, capture last thread context.
    /// If the value is -1, capture current thread context.
    /// </param>
    /// <returns>A instance of ICallstack.</returns>
    ICallstack GetThreadCallstack(int threadId, nint context);

    /// <summary>
    /// Debug Print (OutputDebugString) the callstack.
    /// </summary>
    /// <returns>Returns the formatted string of the callstack.</returns>
    [SuppressMessage("Microsoft.Naming", "CA1716", Justification = "matches OutputDebugStringA in Win32.")]
    string DebugPrint();
}
