// Stand-in for the host's interop struct rt_basic.TLocation.
namespace rt_basic
{
    public struct TLocation
    {
        public int X;
        public int Y;
    }
}
