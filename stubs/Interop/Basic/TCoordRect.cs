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
    }
}
