using System.Runtime.InteropServices;

namespace Melnotro.Sch.Base.Utils;

/// <summary>
/// Short forms for host objects: wrap one for release on dispose, or release it now.
/// </summary>
public static class ComObjectExtensions
{
    public static ComWrapperExt<T> ToComWrapperExt<T>(this T value, object owner)
    {
        return new ComWrapperExt<T>(value, owner);
    }

    /// <summary>
    /// Releases the object when it is a COM object; anything else is left alone.
    /// </summary>
    public static void ReleaseComObject(this object value)
    {
        if (value != null && Marshal.IsComObject(value))
            Marshal.ReleaseComObject(value);
    }
}
