// Stand-in for the host's interop struct PCB.PolySegment: one segment of a polygon outline, a line to (Vx, Vy) or an arc about (Cx, Cy).
namespace PCB
{
    public struct PolySegment
    {
        public int Vx;
        public int Vy;
        public int Cx;
        public int Cy;
        public int Radius;
        public double Angle1;
        public double Angle2;
    }
}
