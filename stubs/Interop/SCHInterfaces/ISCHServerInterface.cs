// Stand-in for the host's interop interface SCHInterfaces.ISCHServerInterface: the schematic server module.
namespace SCHInterfaces
{
    public interface ISCHServerInterface
    {
        void InitProcess();
        void ResetProcess();
    }
}
