/*
 * Visitor contract for wiring-diagram objects, with one Visit overload for each placeable type:
 * component and wire.
 */
using Melnotro.Har.Base.DesignUtils.Interfaces;
using Melnotro.Har.WiringDiagram.Design;

namespace Melnotro.Har.WiringDiagram.DesignUtils.Interfaces
{
    public interface IHarnessWiringDiagramObjectsVisitor : IHarnessDocumentObjectsVisitor
    {
        void Visit(HarnessComponent harnessComponent);
        void Visit(HarnessWire harnessWire);
    }
}
