// Stand-in for the host's interop interface SCHInterfaces.ILocationArray.
using rt_basic;
using RT_SchDataModel;
namespace SCHInterfaces
{
    public interface ILocationArray
    {
        int GetLocationCount();
        TLocation GetLocation(int index);
        void SetLocationCount(int value);
        void AssignLocations(ISchDataVertices locations);
    }
}
