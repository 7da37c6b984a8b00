/*
 * Visitor that stores a copy of the visited component or wire in ObjectCopy by calling that type's
 * copy constructor, which rebuilds the pins or junctions so they are owned by the copy. Each visit
 * overwrites the previous result, so ObjectCopy must be read after each Accept.
 */
using Melnotro.Har.Base.Design;
using Melnotro.Har.Base.DesignUtils.Interfaces;
using Melnotro.Har.WiringDiagram.Design;
using Melnotro.Har.WiringDiagram.DesignUtils.Interfaces;
using Melnotro.Sch.Layer2Base.Design;
using Melnotro.Sch.Layer2Base.Design.Geometry;

namespace Melnotro.Har.WiringDiagram.DesignUtils
{
    public class HarnessWiringDiagramObjectsCopier : IHarnessWiringDiagramObjectsVisitor
    {
        public PlaceableObject ObjectCopy { get; private set; }

        public void Visit(HarnessComponent harnessComponent)
        {
            ObjectCopy = new HarnessComponent(harnessComponent);
        }

        public void Visit(HarnessWire harnessWire)
        {
            ObjectCopy = new HarnessWire(harnessWire);
        }
   }
}
