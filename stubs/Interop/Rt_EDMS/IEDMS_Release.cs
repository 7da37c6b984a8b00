// Stand-in for the host's interop interface Rt_EDMS.IEDMS_Release: one release of a managed project.

namespace Rt_EDMS
{
    public interface IEDMS_Release
    {
        string GetGUID();
        double GetReleaseDate();
        string GetCreatedBy();
    }
}
