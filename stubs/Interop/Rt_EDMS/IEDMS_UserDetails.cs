// Stand-in for the host's interop interface Rt_EDMS.IEDMS_UserDetails.
namespace Rt_EDMS
{
    public interface IEDMS_UserDetails
    {
        bool IsSuffixedFeatureAllowed(string featureName);
    }
}
