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

    /// <summary>
    /// The location as text for messages: "(5,3)".
    /// </summary>
    public static string GetString(this TLocation location)
    {
        return $"({location.X},{location.Y})";
    }
}
