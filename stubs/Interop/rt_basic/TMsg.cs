// Stand-in for the host's interop record rt_basic.TMsg: a window message.
namespace rt_basic
{
    public struct TMsg
    {
    }
}
