// Stand-in for the host's interop struct RT_PCB.TPolySegment.
namespace RT_PCB
{
    public struct TPolySegment
    {
        public TPolySegmentType Kind;
        public int vx;
        public int vy;
        public double Angle1;
        public double Angle2;
    }
}
