namespace Melnotro.Performance;

using System;

/// <summary>
/// Dump callstacks event, with a list of callstacks and a comment for this event.
/// </summary>
public class DumpCallstacksEventEventArgs : EventArgs
{
    /// <summary>
    /// callstacks event constructor.
    /// </summary>
    /// <param name="callstacks">The callstack list.</param>
    /// <param name="comment">The comment.</param>
    public DumpCallstacksEventEventArgs(ICallstackList callstacks, string comment)
    {
        // Both values are stored as given, with no null check, so handlers must cope with a null
        // list or comment.
        this.Callstacks = callstacks;
        // The getters are read-only, so the list reference and comment stay fixed for the lifetime
        // of this event.
        this.Comment = comment;
    }

    /// <summary>
    /// Gets the callstack list.
    /// </summary>
    public ICallstackList Callstacks { get; }

    /// <summary>
    /// Gets the comment.
    /// </summary>
    public string Comment { get; }
}
