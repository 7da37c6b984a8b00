// Stand-in for the host's interop enum Rt_EDMS.TEDMS_GetOptions.
namespace Rt_EDMS
{
    [System.Flags]
    public enum TEDMS_GetOptions
    {
        eEDMS_SendLargeItemRevisionData = 1,
        eEDMS_SendDesignItemReferenceData = 2
    }
}
