// Stand-in for the host's interop struct Basic.TCoordRect.
namespace Basic
{
    public struct TCoordRect
    {
        public int Left;
        public int Bottom;
        public int Right;
        public int Top;

        /// <summary>The first corner, as the host also names Left and Bottom.</summary>
        public int x1 { get => Left; set => Left = value; }
        public int y1 { get => Bottom; set => Bottom = value; }
        /// <summary>The opposite corner, Right and Top.</summary>
        public int x2 { get => Right; set => Right = value; }
        public int y2 { get => Top; set => Top = value; }
    }
}
