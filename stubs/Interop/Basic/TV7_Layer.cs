// Stand-in for the host's interop struct Basic.TV7_Layer.
namespace Basic
{
    public struct TV7_Layer
    {
        public uint ID;
    }
}
