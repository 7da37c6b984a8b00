// Stand-in for the host interop helper that carries a packed set between the set structs.
namespace Basic
{
    public class SetWrapper<T> where T : struct, System.IConvertible
    {
        public byte[] RawData;
    }
}
