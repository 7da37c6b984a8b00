// Stand-in for the host's interop enum RT_VcsInterfaces.TVCSStatus.
namespace RT_VcsInterfaces
{
    public enum TVCSStatus
    {
    }
}
