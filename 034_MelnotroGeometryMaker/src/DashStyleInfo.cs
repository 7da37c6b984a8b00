/*
 * Lists the dash patterns a pen can draw with; the later names are aliases that share the values
 * of the first five.
 */
namespace Melnotro.GeometryMaker
{
    public enum DashStyleInfo
    {
        Solid,
        Dash,
        Dot,
        DashAndDot,
        DashAndTwoDots,
        DashDot = DashAndDot,
        DashDotDot = DashAndTwoDots,
        EDLineDashStyleSolid = Solid,
        EDLineDashStyleDash = Dash,
        EDLineDashStyleDot = Dot,
        EDLineDashStyleDashDot = DashAndDot
    }
}
