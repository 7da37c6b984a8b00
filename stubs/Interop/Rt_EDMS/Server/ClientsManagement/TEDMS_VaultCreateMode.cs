// Stand-in for the host's interop enum Rt_EDMS.Server.ClientsManagement.TEDMS_VaultCreateMode.
namespace Rt_EDMS.Server.ClientsManagement
{
    public enum TEDMS_VaultCreateMode
    {
    }
}
