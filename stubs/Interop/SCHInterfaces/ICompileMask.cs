// Stand-in for the host's interop interface SCHInterfaces.ICompileMask.
namespace SCHInterfaces
{
    public interface ICompileMask : ICollapsibleRectangle
    {
    }
}
