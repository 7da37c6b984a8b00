using rt_basic;

namespace Melnotro.Sch.Base.Extensions;

public static class LocationExtensions
{
    /// <summary>
    /// The offset from the other location to this one: (5,3) less (2,1) is (3,2).
    /// </summary>
    public static TLocation Subtract(this TLocation location, TLocation other)
    {
        return new TLocation { X = location.X - other.X, Y = location.Y - other.Y };
    }
}
