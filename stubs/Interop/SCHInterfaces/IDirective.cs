// Stand-in for the host's interop interface SCHInterfaces.IDirective.
namespace SCHInterfaces
{
    public interface IDirective
    {
    }
}
