// Stand-in for the host's interop enum RT_VcsInterfaces.TLocalComparisonRevisionType.
namespace RT_VcsInterfaces
{
    public enum TLocalComparisonRevisionType
    {
        eLocalComparisonRevision_Last,
        lcrtCommit,
        lcrtRelease
    }
}
