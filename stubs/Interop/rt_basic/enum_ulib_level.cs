// Stand-in for the host's interop enum rt_basic.enum_ulib_level.
namespace rt_basic
{
    public enum enum_ulib_level
    {
        el_lev_cls
    }
}
