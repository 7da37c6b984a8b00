// Stand-in for the host's interop struct Basic.TV7_Layer.
namespace Basic
{
    public struct TV7_Layer
    {
        public uint ID;
        public const uint eTopLayer = 1;
        public const uint eBottomLayer = 32;
        public const uint eMultiLayer = 74;
    }
}
