// Stand-in for the host SDK's rt_basic.ULibraryWrapper: the managed wrapper of an item library, which has no fast revision look-up.
namespace rt_basic
{
    public class ULibraryWrapper : IUT_ULibrary
    {
        public object GetItemsWithLastRevisionFast(Rt_EDMS.enum_ULBCheckState checkState, bool arg2, string arg3, bool arg4, bool arg5, bool arg6, IInterfaceList itemGuids) => null;
    }
}
