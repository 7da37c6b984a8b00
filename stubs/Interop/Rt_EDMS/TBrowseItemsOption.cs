// Stand-in for the host's interop enum Rt_EDMS.TBrowseItemsOption.
namespace Rt_EDMS
{
    public enum TBrowseItemsOption
    {
    }
}
