// Stand-in for the host's interop interface SCHInterfaces.ISCHCrossSelectList.
namespace SCHInterfaces
{
    public interface ISCHCrossSelectList
    {
        bool ItemSelected(string objectType, string designator);
    }
}
