// Stand-in for the host's interop interface SCHInterfaces.ISpatialAnalysisContext.
// No member is called through the interface in this tree.
namespace SCHInterfaces
{
    public interface ISpatialAnalysisContext
    {
    }
}
