namespace Melnotro.Performance;

/// <summary>
/// Callstack Frame.
/// </summary>
public interface ICallstackFrame
{
    /// <summary>
    /// Gets the Instruction Pointer to the callstack frame.
    /// </summary>
    long InstructionPointer { get; }

    /// <summary>
    /// Gets or sets dependency modules information.
    /// </summary>
    IModuleInfo ModuleInfo { get; set; }

    /// <summary>
    /// Gets or sets name assigned by resolver (e.g. symbols, image name).
    /// </summary>
    string Name { get; set; }

    /// <summary>
    /// Gets or sets a value indicating whether the callstack frame is managed.
    /// </summary>
    bool IsManaged { get; set; }

    /// <summary>
    /// Gets or sets the managed method token for lazy resolving.
    /// </summary>
    uint MethodToken { get; set; }

    /// <summary>
    /// Gets or sets the IL offset of method to lazy resolving.
    /// </summary>
    uint ILOffset { get; set; }

    /// <summary>
    /// Returns a string that represents the format in frame.
    /// </summary>
    /// <param name="includeMethodName">Include method infos to the format.</param>
    /// <returns>A formatted string value.</returns>
    string ToString(bool includeMethodName = true);

    /// <summary>
    /// Compares this instance with a specified frame value.
    /// </summary>
    /// <param name="other">Another callstack frame object.</param>
    /// <returns>True if the 'other' value and this are equals.</returns>
    bool IsEqualTo(ICallstackFrame other);
}
