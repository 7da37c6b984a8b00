// Stand-in for the host's interop constants SCHInterfaces.SERVER_TUNNELLING_EVENT (robot message ids).
namespace SCHInterfaces
{
    public static class SERVER_TUNNELLING_EVENT
    {
        public const ushort CLIENT_AUTOWIRE_START = 1;
        public const ushort CLIENT_AUTOWIRE_END = 2;
    }
}
