// Stand-in for the host's interop enum DXP.TVcsCommandOption.
namespace DXP
{
    public enum TVcsCommandOption
    {
        vcs_option_none
    }
}
