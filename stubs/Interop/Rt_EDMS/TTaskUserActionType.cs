// Stand-in for the host's interop enum Rt_EDMS.TTaskUserActionType.
namespace Rt_EDMS
{
    public enum TTaskUserActionType
    {
    }
}
