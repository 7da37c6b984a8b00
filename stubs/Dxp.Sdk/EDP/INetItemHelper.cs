// Stand-in for the host SDK's EDP.INetItemHelper: the nets of a pin as calls.
namespace EDP
{
    public static class INetItemHelper
    {
        public static RT_Workspace.INet DM_OwnerNetLogical(RT_Workspace.INetItem item) => item.DM_OwnerNetLogical();

        public static RT_Workspace.INet DM_OwnerNetPhysical(RT_Workspace.INetItem item) => item.DM_OwnerNetPhysical();
    }
}
