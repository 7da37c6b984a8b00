// Stand-in for the host's interop interface SCHInterfaces.IFindReplace.
namespace SCHInterfaces
{
    public interface IFindReplace
    {
    }
}
