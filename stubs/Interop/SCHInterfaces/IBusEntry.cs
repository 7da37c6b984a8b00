// Stand-in for the host's interop interface SCHInterfaces.IBusEntry.
namespace SCHInterfaces
{
    public interface IBusEntry : ISchLine
    {
        void SetState_Corner(rt_basic.TLocation value);
    }
}
