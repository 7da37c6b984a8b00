// Stand-in for the host's interop struct rt_basic.TRect.
namespace rt_basic
{
    public struct TRect
    {
    }
}
