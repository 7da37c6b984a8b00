// Stand-in for the host's interop interface SCHInterfaces.IStraightPolygon.
namespace SCHInterfaces
{
    public interface IStraightPolygon : IPolygon
    {
        IBasicContainer GetState_Original();
    }
}
