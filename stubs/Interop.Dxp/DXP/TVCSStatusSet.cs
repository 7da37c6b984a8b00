// Stand-in for the host's interop set DXP.TVCSStatusSet.
namespace DXP
{
    public struct TVCSStatusSet
    {
        public byte[] RawData;

        public void Add(TVCSStatus value)
        {
            if (RawData == null)
                RawData = new byte[2];
            Basic.SetConverter<TVCSStatus>.SetValue(value, ref RawData);
        }

        public bool Contains(TVCSStatus value)
        {
            return RawData != null && Basic.SetConverter<TVCSStatus>.ContainsValue((byte)value, RawData);
        }
    }
}
