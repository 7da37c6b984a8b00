// Stand-in for the host's interop struct Basic.TCoordRect.
namespace Basic
{
    public struct TCoordRect
    {
        public int Left;
        public int Bottom;
        public int Right;
        public int Top;
    }
}
