/*
 * Represents one pin of a harness component on the canvas, with its designator and a reference to
 * the owning HarnessComponent. Its location is the pin's end location from the data object.
 */
using Melnotro.Har.Base.Design;
using Melnotro.Sch.Interfaces.Objects;
using Melnotro.Sch.Interfaces.Objects.Harness;
using Melnotro.Sch.Layer2Base.Design;
using Melnotro.Sch.Layer2Base.Design.Geometry;
using Melnotro.Sch.Layer2Base.Extensions;

namespace Melnotro.Har.WiringDiagram.Design
{
    public class HarnessPin : CoreCanvasObject
    {
        public new ISchDataHarnessPin DataObject => base.DataObject as ISchDataHarnessPin;

        public string Designator { get; }

        public HarnessPin(Layer2Id id,
                          ISchDataHarnessPin dataObject,
                          HarnessComponent ownerObject)
            : base(id,
                   dataObject)
        {
            // A null designator becomes an empty string.
            Designator = dataObject.GetDesignator() ?? string.Empty;
            OwnerObject = ownerObject;
        }

        public HarnessPin(HarnessPin harnessPin,
                          HarnessComponent ownerObject)
            : base(harnessPin)
        {
            Designator = harnessPin.Designator;
            // The owner is passed in rather than taken from the source, so a pin copied with its
            // component points at the new component.
            OwnerObject = ownerObject;
        }

        /// <summary>
        /// Any data object that is not a harness pin yields Point.Empty.
        /// </summary>
        protected override Point GetLocationToUse(ISchDataGraphicalObject dataObject)
        {
            if (dataObject is ISchDataHarnessPin dataPin)
                return dataPin.GetEndLocation();
            return Point.Empty;
        }
    }
}
