// Stand-in for the host's interop interface rt_basic.IUT_ULibrary_2LT_3LE: the item library's cache of items with their last revisions.
namespace rt_basic
{
    public interface IUT_ULibrary_2LT_3LE
    {
        Rt_EDMS.IULB_ItemsResult GetItemsWithLastRevisionFast(Rt_EDMS.enum_ULBCheckState checkState, bool arg2, string arg3, bool arg4, bool arg5, bool arg6);
    }
}
