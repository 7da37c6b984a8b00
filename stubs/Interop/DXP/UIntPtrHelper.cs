// Stand-in for the host's interop helper DXP.UIntPtrHelper: a native handle as the object interop calls take.
namespace DXP
{
    public static class UIntPtrHelper
    {
        public static object ToObject(System.UIntPtr pointer) => pointer;
    }
}
