// Stand-in for the host's interop enum DXP.TVcsCommand.
namespace DXP
{
    public enum TVcsCommand
    {
        tvcs_project_update,
        tvcs_project_refresh,
        tvcs_project_push
    }
}
