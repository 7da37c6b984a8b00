// Stand-in for the host's interop struct rt_basic.TRect.
namespace rt_basic
{
    public struct TRect
    {
        public int Left;
        public int Bottom;
        public int Right;
        public int Top;
    }
}
