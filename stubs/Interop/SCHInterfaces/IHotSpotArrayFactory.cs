// Stand-in for the host's interop interface SCHInterfaces.IHotSpotArrayFactory.
namespace SCHInterfaces
{
    public interface IHotSpotArrayFactory
    {
        IHotSpotArray CreateHotSpotArray();
    }
}
