// Stand-in for the analyzer engine's PDNAnalyzer.Data.Common.BoundBox: the box around points in the plane.
namespace PDNAnalyzer.Data.Common
{
    public class BoundBox
    {
        public double MinX { get; private set; } = double.MaxValue;

        public double MinY { get; private set; } = double.MaxValue;

        public double MaxX { get; private set; } = double.MinValue;

        public double MaxY { get; private set; } = double.MinValue;

        public double Width => MaxX > MinX ? MaxX - MinX : 0;

        public double Height => MaxY > MinY ? MaxY - MinY : 0;

        public void Include(double x, double y)
        {
            MinX = System.Math.Min(MinX, x);
            MinY = System.Math.Min(MinY, y);
            MaxX = System.Math.Max(MaxX, x);
            MaxY = System.Math.Max(MaxY, y);
        }
    }
}
