// Stand-in for the host's interop interface SCHInterfaces.ITimeLogger.
namespace SCHInterfaces
{
    public interface ITimeLogger
    {
    }
}
