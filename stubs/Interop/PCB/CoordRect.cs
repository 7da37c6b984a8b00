// Stand-in for the host's interop struct PCB.CoordRect: a rectangle of board coordinates, by its corners
// (X1, Y1)-(X2, Y2) or its sides.
namespace PCB
{
    public struct CoordRect
    {
        public int X1 { get; set; }
        public int Y1 { get; set; }
        public int X2 { get; set; }
        public int Y2 { get; set; }

        public int Left => X1;
        public int Bottom => Y1;
        public int Right => X2;
        public int Top => Y2;

        public static CoordRect From(Basic.TCoordRect rect) => new CoordRect { X1 = rect.Left, Y1 = rect.Bottom, X2 = rect.Right, Y2 = rect.Top };
    }
}
