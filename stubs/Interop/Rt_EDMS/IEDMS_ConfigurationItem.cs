// Stand-in for the host's interop interface Rt_EDMS.IEDMS_ConfigurationItem: a template revision that the server's configuration allows.
namespace Rt_EDMS
{
    public interface IEDMS_ConfigurationItem
    {
        string RevisionGUID();
    }
}
