// Stand-in for the host's interop interface SCHInterfaces.ISchReuseBlockImplementation.
namespace SCHInterfaces
{
    public interface ISchReuseBlockImplementation
    {
        string GetState_BlockServerName();
    }
}
