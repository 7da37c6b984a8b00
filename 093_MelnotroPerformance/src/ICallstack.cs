namespace Melnotro.Performance;

using System.Collections.Generic;

/// <summary>
/// One call stack.
/// Frames[0] is the leaf of the stack (where the thread is stopped).
/// Frames[Frames.Count - 1] is the root caller (where the thread runs from).
/// </summary>
public interface ICallstack
{
    /// <summary>
    /// Gets callstack frames. On index 0 is the leaf frame (the calling frame) on the last index is the base thread method which created the thread.
    /// </summary>
    IList<ICallstackFrame> Frames { get; }

    /// <summary>
    /// Gets dependency modules info list in this callstack.
    /// </summary>
    IList<IModuleInfo> Modules { get; }

    /// <summary>
    /// Gets the callstack parameters.
    /// </summary>
    IParameters Parameters { get; }

    /// <summary>
    /// Gets thread id.
    /// </summary>
    int SourceThreadId { get; }

    /// <summary>
    /// Gets timestamp of capture moment in FILETIME64 ticks.
    /// </summary>
    long TimeStamp { get; }

    /// <summary>
    /// Clears callstack module infos.
    /// </summary>
    void ClearModuleInfos();

    /// <summary>
    /// Returns a string about the callstack.
    /// </summary>
    /// <param name="includeFrameIndex">Include frame indexes in display.</param>
    /// <param name="includeMethodName">Include method infos in display.</param>
    /// <returns>Returns a formatted string of the callstack frames name.</returns>
    string ToString(bool includeFrameIndex = true, bool includeMethodName = true);

    /// <summary>
    /// Compares this instance with a specified callstack value.
    /// </summary>
    /// <param name="other">Another callstack object.</param>
    /// <returns>True if the 'other' value and this are equals.</returns>
    bool IsEqualTo(ICallstack other);
}
