// Stand-in for the host's interop struct SDFInterfaces.TExpressionData: an output expression of a chart.
namespace SDFInterfaces
{
    public struct TExpressionData
    {
        public string ExpressionX;
        public string ExpressionY;
        public string Name;
        public string Units;
        public int Plot;
        public int Axis;
        public uint Color;
    }
}
