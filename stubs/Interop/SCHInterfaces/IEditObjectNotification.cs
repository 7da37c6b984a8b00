// Stand-in for the host's interop interface SCHInterfaces.IEditObjectNotification.
namespace SCHInterfaces
{
    public interface IEditObjectNotification
    {
    }
}
