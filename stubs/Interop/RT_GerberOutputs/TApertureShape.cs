// Stand-in for the host's interop enum RT_GerberOutputs.TApertureShape.
namespace RT_GerberOutputs
{
    public enum TApertureShape
    {
        asRound,
        asRectangle,
        asRoundedRectangle,
        asOctagon,
        asRelief,
        asOvalRelief,
        asSquareRelief,
        asRectangleRelief
    }
}
