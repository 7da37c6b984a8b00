// Stand-in for the host's interop interface rt_basic.IUT_Unknown.
namespace rt_basic
{
    public interface IUT_Unknown
    {
        object GetBaseUlibrary(enum_ulib_level level);
    }
}
