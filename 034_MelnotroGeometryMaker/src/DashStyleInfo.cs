namespace Melnotro.GeometryMaker
{
    public enum DashStyleInfo
    {
        Solid,
        Dash,
        Dot,
        DashAndDot
    }
}
