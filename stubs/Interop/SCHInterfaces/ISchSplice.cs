// Stand-in for the host's interop interface SCHInterfaces.ISchSplice.
namespace SCHInterfaces
{
    public interface ISchSplice
    {
    }
}
