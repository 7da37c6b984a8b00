/*
 * Power symbol part with a single pin whose designator gives its name. When power data is set, the
 * orientation and mirror state are read from that data. Mirroring flips the orientation after the
 * base has mirrored the geometry. The object is floating when its one pin has no connection.
 */
using Melnotro.Sch.Core.Utils;
using Melnotro.Sch.DataModel;
using Melnotro.Sch.DataModel.EngineObjects;
using Melnotro.Sch.DataModel.EngineObjects.Utils.HotSpot;
using Melnotro.Sch.Interfaces.Objects;
using Melnotro.Sch.Layer2Base.Design;
using Melnotro.Sch.Layer2Base.Extensions;
using System.Diagnostics;
using System.Linq;

namespace Melnotro.Sch.Core.Design
{
    // the power object (ground power, signal ground, etc.)
    [DebuggerDisplay("{Location,nq}, {GetPin().Designator}")]
    public class PowerObject : PartBase, ITraceObject, IFloatableObject
    {
        public new ISchDataPower SchData
        {
            get { return base.SchData as ISchDataPower; }
        }

        public PowerObject(Layer2Id id, PinBase pin)
            : base(id)
        {
            AddPinBase(pin);
        }

        public PowerObject(PowerObject powerObject)
            : base(powerObject)
        {
            // The copy gets a new PinBase built from the source's pin.
            AddPinBase(new PinBase(powerObject.GetPin()));
        }

        public PinBase GetPin()
        {
            // First throws if the part holds no pins.
            return GetPinsBase(false).First();
        }

        public override string GetName()
        {
            return GetPin().Designator;
        }

        Layer2Id ITraceObject.Id => base.Id;

        public bool IsFloating()
        {
            return !GetPin().HasConnection();
        }

        public override void Accept(ISchObjectVisitor visitor)
        {
            visitor.Visit(this);
        }

        public override void SetSchData(ISchDataGraphicalObject schData)
        {
            base.SetSchData(schData);

            // If the data is not power data, the typed view is null and the orientation and mirror
            // state keep their previous values.
            if (this.SchData != null)
            {
                Orientation = this.SchData.GetOrientation();
                IsMirrored = this.SchData.GetIsMirrored();
            }
        }

        public override void Mirror(Melnotro.Sch.Layer2Base.Design.Geometry.Point axis)
        {
            base.Mirror(axis);

            Orientation = CommandUtils.MirrorOrientation(Orientation);
        }
    }
}
