// Stand-in for the host's interop interface RT_SchDataModel.IBits.
namespace RT_SchDataModel
{
    public interface IBits
    {
        int GetSize();
        bool GetBit(int argBitIndex);
        void SetBit(int argBitIndex, bool argValue);
    }
}
