// Stand-in for the host's interop enum Rt_EDMS.TTaskStateType.
namespace Rt_EDMS
{
    public enum TTaskStateType
    {
    }
}
