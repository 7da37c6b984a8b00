// Stand-in for the host's interop enum DXP.TCreateKind.
namespace DXP
{
    public enum TCreateKind
    {
        eCreateKind_DXP,
        eCreateKind_User,
        eCreate_SharedDesignVault
    }
}
