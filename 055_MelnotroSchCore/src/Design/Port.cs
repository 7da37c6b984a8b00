/*
 * Port part built from two pins that form its two ends, with a harness type and bus signals parsed
 * lazily from the first pin's designator. The port's location is kept at the minimum X and minimum
 * Y of its pins and is recomputed after rotating, mirroring or grid alignment. A port is floating
 * only when neither pin is connected. It is vertical when both pins share the same X.
 */
using Melnotro.Sch.Core.Model;
using Melnotro.Sch.DataModel;
using Melnotro.Sch.DataModel.EngineObjects.Utils.HotSpot;
using Melnotro.Sch.Interfaces.Objects;
using Melnotro.Sch.Layer2Base.Design;
using Melnotro.Sch.Layer2Base.Extensions;
using System;
using System.Diagnostics;
using Melnotro.Sch.Layer2Base.Design.Geometry;
using Rt_Schematic;

namespace Melnotro.Sch.Core.Design
{
    // the port object
    [DebuggerDisplay("{Location,nq}, {GetPin1().Designator}")]
    public class Port : PartBase, IHasHarnessType, ITraceObject, IFloatableObject
    {
        /// <summary>
        /// An empty string means no harness type is defined. IsHarnessTypeDefined reads its Length,
        /// so the value must not be null.
        /// </summary>
        private readonly string harnessType;

        public new ISchDataPort SchData
        {
            get { return base.SchData as ISchDataPort; }
        }

        Layer2Id ITraceObject.Id => base.Id;

        /// <summary>
        /// Signals of a Bus objects that this port is connected to. 
        /// </summary>
        public Lazy<BusSignals> Signals { get; }

        public Port(Layer2Id id, string harnessType, PinBase pin1, PinBase pin2)
            : base(id)
        {
            // Order matters: GetPin1 reads the first pin added and GetPin2 reads the last.
            AddPinBase(pin1);
            AddPinBase(pin2);
            this.harnessType = harnessType;

            Signals = new Lazy<BusSignals>(() => BusSignals.Create(GetName()));
        }

        /// <summary>
        /// Each pin is copied into a new PinBase through the PinBase copy constructor. The Signals
        /// instance itself is shared with the source port.
        /// </summary>
        public Port(Port port)
            : base(port)
        {
            harnessType = port.harnessType;
            Signals = port.Signals;
            AddPinBase(new PinBase(port.GetPin1()));
            AddPinBase(new PinBase(port.GetPin2()));
        }
        
        #region IHasHarnessType Members

        public string GetHarnessType()
        {
            return harnessType;
        }

        public bool IsHarnessTypeDefined()
        {
            return harnessType.Length != 0;
        }
        #endregion


        public PinBase GetPin1()
        {
            return GetPins()[0];
        }

        public PinBase GetPin2()
        {
            var pins = GetPins();
            return pins[pins.Count - 1];
        }

        public bool IsVertical()
        {
            return GetPin1().Location.X == GetPin2().Location.X;
        }

        public override string GetName()
        {
            return GetPin1().Designator;
        }

        public bool IsFloating()
        {
            return !GetPin1().HasConnection() && !GetPin2().HasConnection();
        }

        public override void Accept(ISchObjectVisitor visitor)
        {
            visitor.Visit(this);
        }

        public override void Rotate(Melnotro.Sch.Layer2Base.Design.Geometry.Point centerPoint, TRotationBy90 rotation)
        {
            base.Rotate(centerPoint, rotation);
            UpdateLocation();
        }

        public override void Mirror(Melnotro.Sch.Layer2Base.Design.Geometry.Point axis)
        {
            base.Mirror(axis);
            UpdateLocation();
        }

        /// <summary>
        /// Takes the minimum corner of the box spanned by the pins. For example, pins at (40, 10)
        /// and (0, 30) give (0, 10).
        /// </summary>
        private void UpdateLocation()
        {
            Melnotro.Sch.Layer2Base.Design.Geometry.Point pinLocation1 = GetPin1().Location;
            Melnotro.Sch.Layer2Base.Design.Geometry.Point pinLocation2 = GetPin2().Location;

            int X = Math.Min(pinLocation1.X, pinLocation2.X);
            int Y = Math.Min(pinLocation1.Y, pinLocation2.Y);

            Location = new Layer2Base.Design.Geometry.Point(X, Y);
        }

        /// <summary>
        /// Each pin is snapped on its own, with the hot spot array reset per pin, and is moved by
        /// its own offset. The two ends can therefore shift differently before the location is
        /// recomputed.
        /// </summary>
        public override void AlignToGrid(int gridSize)
        {
            if (gridSize <= 0)
            {
                // Both zero and negative grid sizes throw.
                throw new ArgumentException("Negative grid size");
            }

            var hotSpots = HotSpotArrayFactory.Instance.CreateHotSpotArray();

            foreach (var pin in GetPins())
            {
                hotSpots.Reset();
                hotSpots.AddSingleLocation(pin.Location.ToLocation());

                var offset = HotSpotUtils.GetOffset_ForBestGrid(hotSpots, false, 0, true, gridSize);
                pin.MoveBy(offset.X, offset.Y);
            }

            UpdateLocation();
        }
    }
}
