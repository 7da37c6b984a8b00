/*
 * Two byte-sized enums: one says whether a radius is absolute or a percentage, the other names
 * shape kinds.
 */
namespace SCHInterfaces
{
    public enum TRadiusMode : byte
    {
        rmAbsolute = 0,
        rmPercentage = 1,
    }

    public enum TShapeEffectType : byte
    {
        eShapeType_Rectangle = 0,
        eShapeType_RoundRect = 1,
        eShapeType_Ellipse = 2,
        eShapeType_Polygon = 3,
        eShapeType_Pie = 4,
        eShapeType_None = 5,
    }
}
