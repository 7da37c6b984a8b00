// Stand-in for the host's interop record Rt_Schematic.TMyRect.
namespace Rt_Schematic
{
    public struct TMyRect
    {
        public int Left;
        public int Top;
        public int Right;
        public int Bottom;
        public int Width => Right - Left;
        public int Height => Top - Bottom;
    }
}
