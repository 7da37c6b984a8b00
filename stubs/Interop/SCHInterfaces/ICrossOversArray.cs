// Stand-in for the host's interop interface SCHInterfaces.ICrossOversArray.
using rt_basic;
namespace SCHInterfaces
{
    public interface ICrossOversArray
    {
        void CreateCrossOver(int argSegmentIndex);
        int GetState_SegmentCrossOverCount(int argSegmentIndex);
        TLocation GetState_SegmentCrossOverAt(int argSegmentIndex, int argCrossOverIndex);
        void SetState_SegmentCrossOverCount(int argSegmentIndex, int argValue);
        void SetState_SegmentCrossOverAt(int argSegmentIndex, int argCrossOverIndex, TLocation argValue);
    }
}
