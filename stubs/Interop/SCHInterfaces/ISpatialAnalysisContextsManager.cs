// Stand-in for the host's interop interface SCHInterfaces.ISpatialAnalysisContextsManager.
namespace SCHInterfaces
{
    public interface ISpatialAnalysisContextsManager
    {
    }
}
