/*
 * Represents a wiring diagram document whose placeable objects are harness components and wires.
 * Besides typing its data object, it copies placeable objects by running a
 * HarnessWiringDiagramObjectsCopier visitor over them.
 */
using Melnotro.Har.Base.Design;
using Melnotro.Har.WiringDiagram.DesignUtils;
using Melnotro.Sch.Base.Utils;
using Melnotro.Sch.Interfaces.Objects.Harness;
using Melnotro.Sch.Layer2Base.Design;
using System.Diagnostics;

namespace Melnotro.Har.WiringDiagram.Design
{
    [DebuggerDisplay("HarnessWiringDiagram {Melnotro.Sch.Base.Utils.PathHelper.GetFileName(FilePath)} ({Id, nq})")]
    public class HarnessWiringDiagram : HarnessDocument
    {
        public new ISchDataHarnessWiringDiagram DataObject => base.DataObject as ISchDataHarnessWiringDiagram;

        public HarnessWiringDiagram(Layer2Id id,
                                    ISchDataHarnessWiringDiagram dataObject,
                                    string filePath)
            : base(id,
                   dataObject,
                   filePath)
        {
        }

        public HarnessWiringDiagram(HarnessWiringDiagram harnessWiringDiagram)
            : base(harnessWiringDiagram)
        {
        }

        /// <summary>
        /// For a HarnessComponent or HarnessWire, Accept calls Visit, and the copier builds the
        /// copy through that type's copy constructor. If Accept does not call Visit, ObjectCopy
        /// stays null and null is returned.
        /// </summary>
        public override PlaceableObject CreateObjectCopy(PlaceableObject placeableObject)
        {
            var coppier = new HarnessWiringDiagramObjectsCopier();
            placeableObject.Accept(coppier);
            return coppier.ObjectCopy;
        }
    }
}
