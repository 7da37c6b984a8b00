// Stand-in for the host's interop enum Rt_EDMS.TULB_ReleasedFileType.
namespace Rt_EDMS
{
    public enum TULB_ReleasedFileType
    {
        TULB_RFT_Data,
        TULB_RFT_Thumbnail
    }
}
