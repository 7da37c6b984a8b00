// Stand-in for the host's interop constants RT_ClientServerInterface.TReservedSystemCode.
namespace RT_ClientServerInterface
{
    public static class TReservedSystemCode
    {
        public const int eRSC_RefreshSelectionMaskSetting = 1001;
    }
}
