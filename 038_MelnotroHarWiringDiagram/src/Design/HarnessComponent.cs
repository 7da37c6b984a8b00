/*
 * Wraps a harness component data object as a placeable diagram object that owns one HarnessPin per
 * data pin and exposes those pins as its sub-objects. The data constructor builds each pin with an
 * id made from the pin's unique id and with this component as owner. The copy constructor rebuilds
 * the pins from the source's pins, so the new pins point at the new component. Accept reaches only
 * visitors that implement the wiring-diagram visitor interface; other visitors are ignored.
 */
using Melnotro.Har.Base.Design;
using Melnotro.Har.Base.Design.Interfaces;
using Melnotro.Har.Base.DesignUtils.Interfaces;
using Melnotro.Har.WiringDiagram.DesignUtils.Interfaces;
using Melnotro.Sch.Interfaces.Objects.Harness;
using Melnotro.Sch.Layer2Base.Design;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;

namespace Melnotro.Har.WiringDiagram.Design
{
    [DebuggerDisplay("HarnessComponent {Designator, nq} ({Id, nq})")]
    public class HarnessComponent : PlaceableObject, IComplexObject<CoreCanvasObject>
    {
        public new ISchDataHarnessComponent DataObject => base.DataObject as ISchDataHarnessComponent;

        public string Designator { get; }
        public IReadOnlyList<HarnessPin> Pins { get; }

        public HarnessComponent(Layer2Id id,
                                ISchDataHarnessComponent dataObject,
                                IEnumerable<ISchDataHarnessPin> dataPins)
            : base(id,
                   dataObject)
        {
            // A null designator text becomes an empty string, so Designator is never null.
            Designator = dataObject.GetDesignator().GetText() ?? string.Empty;
            // ToList builds the pins once, so every read of Pins returns the same HarnessPin
            // instances.
            Pins = dataPins.Select(dataPin => new HarnessPin(new Layer2Id(dataPin.GetUniqueId()),
                                                             dataPin,
                                                             this))
                           .ToList();
        }

        public HarnessComponent(HarnessComponent harnessComponent)
            : base(harnessComponent)
        {
            Designator = harnessComponent.Designator;
            Pins = harnessComponent.Pins.Select(pin => new HarnessPin(pin, this))
                                        .ToList();
        }

        public override void Accept(IHarnessDocumentObjectsVisitor objectsVisitor)
        {
            (objectsVisitor as IHarnessWiringDiagramObjectsVisitor)?.Visit(this);
        }

        public CoreCanvasObject GetSubObject(Layer2Id subObjectId)
        {
            // Returns null when no pin has the given id.
            return Pins.FirstOrDefault(pin => pin.Id == subObjectId);
        }

        public IEnumerable<CoreCanvasObject> GetSubObjects()
        {
            return Pins;
        }
    }
}
