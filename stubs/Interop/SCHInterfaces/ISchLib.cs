// Stand-in for the host's interop interface SCHInterfaces.ISchLib.
namespace SCHInterfaces
{
    public interface ISchLib
    {
    }
}
