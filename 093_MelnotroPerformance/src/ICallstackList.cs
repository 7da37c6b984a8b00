using System;

namespace Melnotro.Performance;

/// <summary>
/// Defines size, enumerator in a list of ICallstack object.
/// </summary>
[CLSCompliant(false)]
public interface ICallstackList
{
    /// <summary>
    /// Gets the number elements in the collection.
    /// </summary>
    int Count { get; }

    /// <summary>
    /// Gets a ICallstack object in the list.
    /// </summary>
    /// <param name="index">An index in the list.</param>
    /// <returns>An ICallstack object.</returns>
    ICallstack this[int index] { get; }

    /// <summary>
    /// Adds an ICallstack value.
    /// </summary>
    /// <param name="value">An ICallstack object.</param>
    void AddCallstack(ICallstack value);

    /// <summary>
    /// Gets an ICallstack object in a list.
    /// </summary>
    /// <param name="index">An index in the list.</param>
    /// <returns>An ICallstack object.</returns>
    ICallstack GetCallstack(int index);

    /// <summary>
    /// Clears the list.
    /// </summary>
    void Clear();

    /// <summary>
    /// Compares this instance with a specified ICallstackList value.
    /// </summary>
    /// <param name="other">Another callstack list object.</param>
    /// <returns>True if the 'other' value and this are equals.</returns>
    bool IsEqualTo(ICallstackList other);
}
