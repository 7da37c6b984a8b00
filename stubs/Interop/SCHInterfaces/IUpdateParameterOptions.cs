// Stand-in for the host's interop interface SCHInterfaces.IUpdateParameterOptions.
namespace SCHInterfaces
{
    public interface IUpdateParameterOptions
    {
        bool GetPreserveParameterLocations();
        bool GetPreserveParameterVisibility();
    }
}
