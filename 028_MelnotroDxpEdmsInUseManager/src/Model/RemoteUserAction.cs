/*
 * A remote user's action, view or edit, with fixed values 0 and 1.
 */
namespace Melnotro.Dxp.Edms.InUseManager.Model
{
    public enum RemoteUserAction
    {
        View = 0,
        Edit = 1
    }
}
