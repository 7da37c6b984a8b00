// Stand-in for the host's interop enum DXP.TVCSStatus.
namespace DXP
{
    public enum TVCSStatus
    {
        tvcss_Unchanged,
        tvcss_Modified,
        tvcss_CheckedOut,
        tvcss_NeedUpdate,
        tvcss_Merged,
        tvcss_Conflicted,
        tvcss_Ignored,
        tvcss_AuthInvalid,
        // The names the Subversion provider reads for the same states.
        modified = tvcss_Modified,
        outofdate = tvcss_NeedUpdate,
        conflict = tvcss_Conflicted
    }
}
