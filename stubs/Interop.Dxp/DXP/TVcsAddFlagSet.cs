// Stand-in for the host's interop set DXP.TVcsAddFlagSet.
namespace DXP
{
    public struct TVcsAddFlagSet
    {
        public byte[] RawData;
    }
}
