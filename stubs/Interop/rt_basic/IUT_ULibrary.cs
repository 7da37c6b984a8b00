// Stand-in for the host's interop interface rt_basic.IUT_ULibrary: a vault's item library.
namespace rt_basic
{
    public interface IUT_ULibrary
    {
        object GetItemsWithLastRevisionFast(Rt_EDMS.enum_ULBCheckState checkState, bool arg2, string arg3, bool arg4, bool arg5, bool arg6, IInterfaceList itemGuids);
    }
}
