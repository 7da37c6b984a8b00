// Stand-in for the host's interop enum RT_VcsInterfaces.TVCSStatus.
namespace RT_VcsInterfaces
{
    public enum TVCSStatus
    {
        vcsStatusModified,
        vcsStatusDeleted,
        vcsStatusAdded,
        vcsStatusUpdate,
        vcsStatusOutOfDate,
        vcsStatusDiffer,
        vcsStatusChecked,
        vcsStatusFile,
        eVCSStatus_NOTHING,
        eVCSStatus_UPTODATE,
        eVCSStatus_MODIFIED,
        adtVCSTS_ONDISK,
        adtVCSTS_ADDED,
        adtVCSTS_MODIFIED,
        adtVCSTS_DELETED,
        vcsModified,
        vcsDeleted,
        vcsMissing,
        vcsConflicted,
        vcsAdded,
        vcsRefreshing,
        vcsRequiresUpdate,
        cVCSStControlled
    }
}
