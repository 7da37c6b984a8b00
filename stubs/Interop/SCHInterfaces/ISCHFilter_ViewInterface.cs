// Stand-in for the host's interop interface SCHInterfaces.ISCHFilter_ViewInterface: the filter panel view of a schematic document.
namespace SCHInterfaces
{
    public interface ISCHFilter_ViewInterface
    {
    }
}
