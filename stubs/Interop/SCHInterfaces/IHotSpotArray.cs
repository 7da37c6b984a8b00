// Stand-in for the host's interop interface SCHInterfaces.IHotSpotArray.
namespace SCHInterfaces
{
    public interface IHotSpotArray
    {
        void AddObjectHotSpots(IGraphicalObject graphicalObject);
        void AddSingleLocation(rt_basic.TLocation location);
        void Reset();
        int GetState_Count();
        rt_basic.TLocation GetState_HotSpot(int index);
    }
}
