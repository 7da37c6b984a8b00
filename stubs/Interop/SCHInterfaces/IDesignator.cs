// Stand-in for the host's interop interface SCHInterfaces.IDesignator.
namespace SCHInterfaces
{
    public interface IDesignator : ISchParameter
    {
    }
}
