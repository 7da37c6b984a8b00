/*
 * Connection point shared by symbol, port and power pins. It tracks at most one connection id,
 * with Layer2Id.Empty meaning unconnected, along with a designator, a left/right side and bus
 * signals parsed on first use. ConnectConnection works only on an unconnected pin, and Disconnect
 * clears the link and returns the old id. Rotating or mirroring moves the location through the
 * base and then updates the side to match.
 */
using System;
using Melnotro.Sch.Core.Model;
using Melnotro.Sch.DataModel.EngineObjects.Utils;
using Melnotro.Sch.DataModel.Extensions;
using Melnotro.Sch.Interfaces.Objects;
using Melnotro.Sch.Layer2Base.Design;
using Melnotro.Sch.Layer2Base.Design.Geometry;
using Rt_Schematic;

namespace Melnotro.Sch.Core.Design
{
    // the connection point for a schematic symbol
    [System.Diagnostics.DebuggerDisplay("{Location,nq}, {Designator}, connection={connectionId,nq}")]
    public class PinBase : CoreCanvasObject, IConnectionItem
    {
        /// <summary>
        /// Id of the connected object, or Layer2Id.Empty while the pin is free.
        /// </summary>
        private Layer2Id connectionId;

        public string Designator { get; set; }

        /// <summary>
        /// Signals of a Bus objects that this pin is connected to. 
        /// </summary>
        public Lazy<BusSignals> Signals { get; }

        public TLeftRightSide Orientation { get; set; }

        public PinBase(Layer2Id id)
            : this(id, Layer2Id.Empty)
        {
            // Signals are parsed from the virtual GetName when they are first read. A designator
            // set after construction is therefore used if it is set before Signals is read, and
            // the parsed result does not change afterwards.
            Signals = new Lazy<BusSignals>(() => BusSignals.Create(GetName()));
        }

        public PinBase(Layer2Id id, Layer2Id connectionId)
            : base(id)
        {
            this.connectionId = connectionId;

            Signals = new Lazy<BusSignals>(() => BusSignals.Create(GetName()));
        }

        public PinBase(PinBase pin)
            : base(pin)
        {
            Designator = pin.Designator;
            connectionId = pin.connectionId;
            // The copy shares the source's Lazy instance, so both pins see the same signals,
            // parsed from the source pin's name.
            Signals = pin.Signals;
            Orientation = pin.Orientation;
        }

        public string GetLocationString()
        {
            // Produces "X,Y", for example "100,-20".
            return string.Format("{0},{1}", Location.X, Location.Y);
        }
        
        public Layer2Id GetConnectionId()
        {
            return connectionId;
        }

        public new PartBase OwnerObject
        {
            get { return base.OwnerObject as PartBase; }
        }

        public virtual bool HasConnection()
        {
            return connectionId != Layer2Id.Empty;
        }

        /// <summary>
        /// Reconnecting needs a Disconnect first. An already connected pin throws before the
        /// argument is checked.
        /// </summary>
        public virtual void ConnectConnection(Layer2Id connectionId)
        {
            if (this.connectionId != Layer2Id.Empty)
            {
                throw new
                    System.InvalidOperationException("Pin is already connected.");
            }
            if (connectionId == Layer2Id.Empty)
            {
                throw new System.ArgumentException("Empty id value", "connectionId");
            }

            this.connectionId = connectionId;
        }

        public virtual Layer2Id Disconnect()
        {
            // Returns the previous id, which is Layer2Id.Empty if the pin was not connected.
            Layer2Id connectionId = this.connectionId;
            this.connectionId = Layer2Id.Empty;
            return connectionId;
        }

        /// <summary>
        /// A junction attached to this pin at its connection point. A pin with data takes the data's
        /// end point first, so a pin moved in the data (a part updated from its library) is followed.
        /// </summary>
        public Junction ToJunction()
        {
            if (GetSchData() is ISchDataPin pinData)
            {
                Location = Melnotro.Sch.Layer2Base.Extensions.GeometryExtensions.GetEndLocation(pinData);
            }

            // The junction gets a fresh id and is linked to this pin by the pin's id. This method
            // does not set the pin's own connection id.
            var junction = new Junction(Layer2Id.Create(), Location, null);
            junction.ConnectPin(Id);
            return junction;
        }

        public virtual bool AllowToConnectEmptyConnection()
        {
            return true;
        }

        public virtual string GetName()
        {
            return Designator;
        }

        /// <summary>
        /// Base pins return no data object, so ToJunction keeps the current location unless a
        /// subclass supplies pin data.
        /// </summary>
        public virtual ISchDataGraphicalObject GetSchData()
        {
            return null;
        }

        public override void Rotate(Layer2Base.Design.Geometry.Point centerPoint, TRotationBy90 rotation)
        {
            base.Rotate(centerPoint, rotation);
            Orientation = Melnotro.Sch.DataModel.EngineObjects.Utils.GeometryUtils.Rotate(Orientation, rotation);
        }

        public override void Mirror(Melnotro.Sch.Layer2Base.Design.Geometry.Point axis)
        {
            base.Mirror(axis);
            Orientation = Melnotro.Sch.DataModel.EngineObjects.Utils.GeometryUtils.Mirror(Orientation);
        }

        public override void Accept(ISchObjectVisitor visitor)
        {
        }
    }
}
