// Stand-in for the host's interop interface SCHInterfaces.ISchVirtualParametersContainer.
namespace SCHInterfaces
{
    public interface ISchVirtualParametersContainer
    {
        ISchVirtualParameter GetVirtualParameter();
    }
}
