// Stand-in for the host's interop interface SCHInterfaces.IHyperlink.
namespace SCHInterfaces
{
    public interface IHyperlink
    {
    }
}
