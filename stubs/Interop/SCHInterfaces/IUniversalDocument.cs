// Stand-in for the host's interop interface SCHInterfaces.IUniversalDocument.
namespace SCHInterfaces
{
    public interface IUniversalDocument
    {
        IConnectionsArray GetState_HarnessWireConnections();
    }
}
