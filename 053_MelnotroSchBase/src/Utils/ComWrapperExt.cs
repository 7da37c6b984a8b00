using System;
using System.Runtime.InteropServices;

namespace Melnotro.Sch.Base.Utils;

/// <summary>
/// Holds a host object got from an owner and releases it on dispose, unless it is the owner
/// itself or no COM object.
/// </summary>
public sealed class ComWrapperExt<T> : IDisposable
{
    private readonly object owner;
    private readonly bool finalRelease;

    public T Value { get; private set; }

    public ComWrapperExt(T value, object owner, bool finalRelease = false)
    {
        Value = value;
        this.owner = owner;
        this.finalRelease = finalRelease;
    }

    public void Dispose()
    {
        object value = Value;
        Value = default;
        if (value == null || ReferenceEquals(value, owner) || !Marshal.IsComObject(value))
            return;
        if (finalRelease)
            Marshal.FinalReleaseComObject(value);
        else
            Marshal.ReleaseComObject(value);
    }
}
