/*
 * Names nine anchor points of a rectangle, in three rows of three; TopLeft is the default value.
 */
namespace PDNAnalyzer.Common
{
    public enum RectPoint
    {
        TopLeft,
        TopCenter,
        TopRight,
        MiddleLeft,
        MiddleCenter,
        MiddleRight,
        BottomLeft,
        BottomCenter,
        BottomRight
    }
}
