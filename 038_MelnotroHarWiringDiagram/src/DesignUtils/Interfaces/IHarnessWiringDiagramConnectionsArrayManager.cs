/*
 * Extends the document connections manager contract with a method that adds the connections
 * derived from a wire.
 */
using Melnotro.Har.Base.DesignUtils.Interfaces;
using Melnotro.Har.WiringDiagram.Design;

namespace Melnotro.Har.WiringDiagram.DesignUtils.Interfaces
{
    public interface IHarnessWiringDiagramConnectionsArrayManager : IHarnessDocumentConnectionsArrayManager
    {
        void AddConnectionsFromWire(HarnessWire wire);
    }
}
