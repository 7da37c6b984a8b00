// Stand-in for the host's interop enum RT_PCB.TShapeSubKind.
namespace RT_PCB
{
    public enum TShapeSubKind
    {
        eNoShapeSubKind,
        eOctagonal,
        eRounded,
        eShapeKind_Unknown,
        eNone,
        eSubKindRoundRectangle,
        eSubKindDonut,
        eSubKindRoundRectangleAngledEdge,
        POLYGON,
        ROUNDED_RECTANGLE,
        ST_CustomShape_Rectangle,
        ST_CustomShape_Circle,
        eRound_RectangularChamfered,
        eRoundDonut,
        eCustomUpperRight,
        eRoundRectPercent,
        eChamferRightTop
    }
}
