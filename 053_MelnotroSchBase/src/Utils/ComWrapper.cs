using System;
using System.Runtime.InteropServices;

namespace Melnotro.Sch.Base.Utils;

/// <summary>
/// Holds a host object and releases it on dispose when it is a COM object.
/// </summary>
public sealed class ComWrapper<T> : IDisposable
{
    public T Value { get; private set; }

    public ComWrapper(T value)
    {
        Value = value;
    }

    public void Dispose()
    {
        object value = Value;
        Value = default;
        if (value != null && Marshal.IsComObject(value))
            Marshal.ReleaseComObject(value);
    }
}
