// Stand-in for the host's interop helpers Rt_EDMS.RT_EDMSUtils: a revision is planned while its vault says so.
namespace Rt_EDMS
{
    public static class RT_EDMSUtils
    {
        public static bool ItemRevisionInPlannedState(IEDMS_Vault vault, IULB_ItemRevision itemRevision)
        {
            return vault.IsItemRevisionPlanned(itemRevision);
        }
    }
}
