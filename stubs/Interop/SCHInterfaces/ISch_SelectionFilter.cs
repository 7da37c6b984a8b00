// Stand-in for the host's interop interface SCHInterfaces.ISch_SelectionFilter.
namespace SCHInterfaces
{
    public interface ISch_SelectionFilter
    {
    }
}
