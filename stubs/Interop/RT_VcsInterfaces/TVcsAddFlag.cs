// Stand-in for the host's interop enum RT_VcsInterfaces.TVcsAddFlag.
namespace RT_VcsInterfaces
{
    public enum TVcsAddFlag
    {
    }
}
